// Stand-in for the Unity engine (UnityEngine): Time, Input (touches as on a device), Screen, Application,
// Debug (to standard error), Gizmos, and iPhoneUtils (records the movies it would play).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.time;
		public static float deltaTime => Engine.deltaTime;
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static float realtimeSinceStartup => (float)Engine.realtime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Touches derived each frame from the fingers the host holds (Host.SetFingers); finger 0 is also the mouse.
	public static class Input
	{
		internal static Vector2[] held = new Vector2[0];
		static Vector2?[] last = new Vector2?[0];
		static Touch[] current = new Touch[0];

		public static int touchCount => current.Length;
		public static Touch GetTouch(int index) => current[index];
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => button == 0 && Phase0(p => p != TouchPhase.Ended && p != TouchPhase.Canceled);
		public static bool GetMouseButtonDown(int button) => button == 0 && Phase0(p => p == TouchPhase.Began);
		public static bool GetMouseButtonUp(int button) => button == 0 && Phase0(p => p == TouchPhase.Ended);

		static bool Phase0(Func<TouchPhase, bool> test)
		{
			foreach (Touch t in current) if (t.fingerId == 0) return test(t.phase);
			return false;
		}

		internal static void Reset()
		{
			held = new Vector2[0];
			last = new Vector2?[0];
			current = new Touch[0];
			mousePosition = Vector3.zero;
		}

		// New finger: Began; same place: Stationary; moved: Moved; lifted: Ended at its last place for one frame.
		internal static void NextFrame()
		{
			List<Touch> list = new List<Touch>();
			int n = Math.Max(held.Length, last.Length);
			Vector2?[] now = new Vector2?[held.Length];
			for (int id = 0; id < n; id++)
			{
				Vector2? before = id < last.Length ? last[id] : null;
				Touch t = new Touch { fingerId = id, deltaTime = Engine.FrameTime };
				if (id < held.Length)
				{
					now[id] = held[id];
					t.position = held[id];
					t.phase = before == null ? TouchPhase.Began : held[id] == before.Value ? TouchPhase.Stationary : TouchPhase.Moved;
					if (before != null) t.deltaPosition = held[id] - before.Value;
				}
				else if (before != null)
				{
					t.position = before.Value;
					t.phase = TouchPhase.Ended;
				}
				else continue;
				list.Add(t);
				if (id == 0) mousePosition = t.position;
			}
			last = now;
			current = list.ToArray();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size stays at 768 by 1024 unless the host sets it; Unity reports the size of the
		/// real screen or window.
		/// </summary>
		public static int width { get; internal set; } = 768;
		public static int height { get; internal set; } = 1024;
	}

	public static class Application
	{
		public static int loadedLevel => Engine.level;
		public static string loadedLevelName => Engine.levelName;
		public static string persistentDataPath => Host.PersistentDataPath;

		// The load happens at the end of the frame.
		public static void LoadLevel(int index) { Engine.levelToLoad = index; }
		public static void LoadLevel(string name)
		{
			foreach (KeyValuePair<int, (string name, Action build)> s in Engine.scenes)
				if (s.Value.name == name) { Engine.levelToLoad = s.Key; return; }
			Debug.LogError("Level '" + name + "' is not in the build settings");
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class Gizmos
	{
		internal static readonly List<string> icons = new List<string>();
		/// <summary>
		/// Only the icon name is recorded and nothing is drawn; Unity draws the icon in the Scene
		/// view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { icons.Add(name); }
	}

	public enum iPhoneMovieControlMode { Full, Minimal, CancelOnTouch, Hidden }

	// A device plays the movie full screen; headless, it is recorded.
	public static class iPhoneUtils
	{
		public static List<string> moviesPlayed = new List<string>();
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode)
		{
			Console.WriteLine("[movie] " + path);
			moviesPlayed.Add(path);
		}
	}
}
