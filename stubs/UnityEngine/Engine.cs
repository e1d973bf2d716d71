// Stand-in for the Unity engine (UnityEngine): the headless player loop (lifecycle messages, frames, coroutines,
// Invoke, Destroy, Instantiate, scene loading, trigger events) and the Host API the player and tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: scenes, prefabs, frames, screen, touches, quitting. Not engine API.
	public static class Host
	{
		public static string PersistentDataPath { get; set; } = Directory.GetCurrentDirectory();
		public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		// Exceptions thrown by game code during messages and coroutines (logged and swallowed, as the engine does).
		public static List<Exception> Exceptions { get; } = new List<Exception>();

		public static void Reset() { Engine.Reset(); }
		public static void RegisterScene(int index, string name, Action build) { Engine.scenes[index] = (name, build); }
		// The tree becomes an asset: out of the scene, never woken; Resources.Load(path) returns it.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			foreach (GameObject g in Engine.Tree(prefab)) { g.asset = true; g.pending = true; }
			Engine.objects.RemoveAll(g => g.asset);
			Engine.prefabs[path] = prefab;
		}
		public static void LoadScene(int index) { Engine.LoadScene(index); }
		public static void Step() { Engine.Frame(); }
		public static void Step(int frames) { for (int i = 0; i < frames; i++) Engine.Frame(); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		// The fingers now held, in pixels with the origin at the bottom left; none = all lifted.
		public static void SetFingers(params Vector2[] positions) { Input.held = positions ?? new Vector2[0]; }
		public static void Quit()
		{
			List<MonoBehaviour> all = Engine.Behaviours().Where(b => b.awoken).ToList();
			foreach (MonoBehaviour b in all) if (!b.destroyed) Engine.Call(b, "OnApplicationPause", true);
			foreach (MonoBehaviour b in all) if (!b.destroyed) Engine.Call(b, "OnApplicationQuit");
		}
		// A gizmo pass as the editor's scene view does it; returns the icons drawn.
		public static List<string> DrawGizmos()
		{
			Gizmos.icons.Clear();
			foreach (MonoBehaviour b in Engine.Behaviours()) if (b.live && !b.destroyed) Engine.Call(b, "OnDrawGizmos");
			return new List<string>(Gizmos.icons);
		}
		public static List<GameObject> AllObjects() => Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
	}

	internal static class Engine
	{
		internal const float FrameTime = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>(); // the scene, in creation order
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		internal static int level = -1, frame;
		internal static string levelName = "";
		internal static int? levelToLoad;
		internal static double time, realtime;
		internal static float deltaTime = FrameTime, timeScale = 1f;

		// New objects wake at once only while game code runs (running) and nothing is being built (suspend).
		static int running, suspend;
		static List<Coroutine> routines = new List<Coroutine>();
		static List<Timer> timers = new List<Timer>();
		static List<Object> toDestroy = new List<Object>();
		static HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		class Timer { public MonoBehaviour b; public string name; public double at; public int frame; public bool done; }

		internal static void Reset()
		{
			foreach (GameObject g in objects.Concat(prefabs.Values.SelectMany(Tree)))
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); prefabs.Clear(); assets.Clear(); scenes.Clear();
			routines.Clear(); timers.Clear(); toDestroy.Clear(); touching.Clear();
			level = -1; levelName = ""; levelToLoad = null; frame = 0;
			time = realtime = 0; deltaTime = FrameTime; timeScale = 1f; running = suspend = 0;
			Input.Reset();
			Screen.width = 768; Screen.height = 1024;
			GUI.LastFrame = new List<GUIDrawing>();
			Gizmos.icons.Clear();
			iPhoneUtils.moviesPlayed.Clear();
			Host.Exceptions.Clear();
		}

		// ---- messages ----

		// A message method by name and argument count, whatever its access, on the class or its bases.
		static MethodInfo Method(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[(type, name, args)] = m;
		}

		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args.Length);
			return m == null ? null : Run(m, b, args);
		}

		static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}

		internal static void Report(Exception e)
		{
			Host.Exceptions.Add(e);
			Console.Error.WriteLine(e);
		}

		// SendMessage: a method taking the value, or none; a coroutine method starts as a coroutine.
		internal static bool Send(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Method(b.GetType(), name, value == null ? 0 : 1) ?? Method(b.GetType(), name, value == null ? 1 : 0);
			if (m == null) return false;
			if (Run(m, b, m.GetParameters().Length == 0 ? new object[0] : new[] { value }) is IEnumerator e) StartCoroutine(b, e, null);
			return true;
		}

		// ---- lifecycle ----

		internal static void Created(GameObject g)
		{
			objects.Add(g);
			g.pending = running == 0 || suspend > 0;
		}

		// A new component; like the engine's serializer, public lists and arrays start empty and strings "".
		internal static Component NewComponent(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null) continue;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
			g.components.Add(c);
			return c;
		}

		internal static List<GameObject> Tree(GameObject g)
		{
			List<GameObject> l = new List<GameObject>();
			Collect(g.tf, l);
			return l;
		}
		static void Collect(Transform t, List<GameObject> l)
		{
			l.Add(t.go);
			foreach (Transform c in t.children) Collect(c, l);
		}

		// Brings a behaviour in line with its object: Awake once active, then OnEnable/OnDisable with enabled
		// and activation; deactivation stops its coroutines.
		internal static void RefreshOne(MonoBehaviour b)
		{
			GameObject g = b.go;
			if (b.destroyed || g.pending || g.asset || g.destroyed) return;
			if (g.activeInHierarchy && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			bool want = b.awoken && !b.destroyed && b.enabled && g.activeInHierarchy;
			if (want && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!want && b.live) { b.live = false; Call(b, "OnDisable"); }
			if (!g.activeInHierarchy) StopCoroutines(b, null);
		}

		internal static void Refresh(GameObject g)
		{
			if (g.pending || g.asset || g.destroyed) return;
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b) RefreshOne(b);
			foreach (Transform t in g.tf.children.ToArray()) Refresh(t.go);
		}

		// Objects built by the host (scene builders, or host code between frames) wake together.
		static void WakePending()
		{
			HashSet<GameObject> woken = new HashSet<GameObject>(objects.Where(g => g.pending && !g.destroyed));
			if (woken.Count == 0) return;
			foreach (GameObject g in woken) g.pending = false;
			running++;
			try
			{
				foreach (GameObject g in objects.Where(woken.Contains).ToList())
					if (g.tf.parentT is null || !woken.Contains(g.tf.parentT.go)) Refresh(g);
			}
			finally { running--; }
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (!g.pending && !g.destroyed)
					foreach (Component c in g.components) if (c is MonoBehaviour b) l.Add(b);
			return l;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.live && b.started && !b.destroyed) Call(b, message);
		}

		// ---- the frame ----

		internal static void Frame()
		{
			running++;
			try
			{
				frame++;
				// Every frame lasts exactly one sixtieth of a second, scaled by timeScale, and
				// unscaled realtime takes the same fixed step; Unity measures the real time
				// elapsed instead.
				deltaTime = FrameTime * timeScale;
				time += deltaTime;
				realtime += FrameTime;
				Input.NextFrame();
				WakePending();
				foreach (MonoBehaviour b in Behaviours())
					if (b.live && !b.started && !b.destroyed)
					{
						b.started = true;
						if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, null);
					}
				// Trigger overlaps are checked exactly once per frame, just before Update; Unity
				// finds them in its physics step, which can run zero or several times in a frame.
				Triggers();
				Each("Update");
				Resume(false);
				RunTimers();
				Each("LateUpdate");
				GUI.BeginFrame();
				// OnGUI runs once per frame here, whereas Unity calls it several times a frame, at
				// least once for layout and once for repaint.
				Each("OnGUI");
				GUI.EndFrame();
				Resume(true);
				while (toDestroy.Count > 0)
				{
					Object[] list = toDestroy.ToArray();
					toDestroy.Clear();
					foreach (Object o in list) DestroyNow(o);
				}
				if (levelToLoad is int l) LoadScene(l);
			}
			finally { running--; }
		}

		internal static void LoadScene(int index)
		{
			levelToLoad = null;
			if (!scenes.TryGetValue(index, out var scene)) { Debug.LogError("Level " + index + " is not in the build settings"); return; }
			foreach (GameObject g in objects.Where(x => x.tf.parentT is null).ToList()) DestroyNow(g);
			toDestroy.Clear();
			touching.Clear();
			level = index;
			levelName = scene.name;
			suspend++;
			try { scene.build(); }
			finally { suspend--; }
			WakePending();
		}

		// ---- destroy ----

		internal static void Destroy(Object o)
		{
			if (!(o is null)) toDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				List<GameObject> tree = Tree(g);
				List<MonoBehaviour> bs = tree.SelectMany(x => x.components).OfType<MonoBehaviour>().ToList();
				foreach (MonoBehaviour b in bs) if (b.live) { b.live = false; Call(b, "OnDisable"); }
				foreach (MonoBehaviour b in bs) if (b.awoken) Call(b, "OnDestroy");
				g.tf.Attach(null);
				foreach (GameObject x in tree)
				{
					x.destroyed = true;
					foreach (Component c in x.components) Forget(c);
				}
				objects.RemoveAll(x => x.destroyed);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.live) { b.live = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
				}
				Forget(c);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b) { StopCoroutines(b, null); CancelInvokes(b); }
		}

		// ---- instantiate ----

		// Copies a GameObject tree with its components; references into the copied tree point at the copies.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src is null)
			{
				Object o = original is Material m ? new Material(m) : original.ShallowCopy();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			suspend++;
			try
			{
				copy = CopyTree(src, null, map);
				foreach (KeyValuePair<Object, Object> p in map.ToList())
					if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Component)p.Value, map);
			}
			finally { suspend--; }
			copy.name = src.name + "(Clone)";
			copy.tf.localPosition = position ?? src.tf.position;
			copy.tf.localRotation = rotation ?? src.tf.rotation;
			if (running > 0 && suspend == 0)
			{
				foreach (GameObject g in Tree(copy)) g.pending = false;
				Refresh(copy);
			}
			return original is Component oc ? map[oc] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.selfActive = src.selfActive;
			map[src] = g;
			map[src.tf] = g.tf;
			g.tf.localPosition = src.tf.localPosition;
			g.tf.localRotation = src.tf.localRotation;
			g.tf.localScale = src.tf.localScale;
			g.tf.Attach(parent);
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = NewComponent(g, c.GetType());
			foreach (Transform t in src.tf.children)
				if (!t.destroyed) CopyTree(t.go, g.tf, map);
			return g;
		}

		// The serialized state: every field of the engine's and plugins' stand-ins, public fields of game scripts.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((stub || f.IsPublic) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
						f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			// Each renderer has its own material instance.
			if (from is Renderer fr && fr.mat != null) ((Renderer)to).mat = new Material(fr.mat);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a && a.Rank == 1)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) n.Add(CopyValue(x, map));
				return n;
			}
			return v;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (b.destroyed || !b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive or destroyed");
				return null;
			}
			Coroutine c = new Coroutine { owner = b, routine = routine, methodName = methodName };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (c.done) return;
			if (!more) { c.done = true; return; }
			c.wait = c.routine.Current;
			c.frame = frame;
			if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
		}

		// After Update: those waiting on null, WaitForSeconds or another coroutine; after OnGUI: WaitForEndOfFrame.
		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				bool ready;
				if (endOfFrame) ready = c.wait is WaitForEndOfFrame;
				else if (c.wait is WaitForEndOfFrame || c.frame >= frame) ready = false;
				else if (c.wait is WaitForSeconds) ready = time + 1e-5 >= c.until;
				else if (c.wait is Coroutine inner) ready = inner.done;
				else ready = true;
				if (ready) Advance(c);
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour b, string methodName)
		{
			foreach (Coroutine c in routines)
				if (ReferenceEquals(c.owner, b) && (methodName == null || c.methodName == methodName)) c.done = true;
		}

		internal static void Invoke(MonoBehaviour b, string name, float delay)
		{
			timers.Add(new Timer { b = b, name = name, at = time + delay, frame = frame });
		}

		static void CancelInvokes(MonoBehaviour b)
		{
			foreach (Timer t in timers) if (ReferenceEquals(t.b, b)) t.done = true;
		}

		static void RunTimers()
		{
			foreach (Timer t in timers.ToArray())
				if (!t.done && t.frame < frame && time + 1e-5 >= t.at)
				{
					t.done = true;
					if (!t.b.destroyed) Call(t.b, t.name);
				}
			timers.RemoveAll(t => t.done);
		}

		// ---- physics ----

		// Enabled box colliders on active objects, with their world-space bounds.
		internal static List<(BoxCollider c, Vector3 min, Vector3 max)> Colliders()
		{
			List<(BoxCollider, Vector3, Vector3)> l = new List<(BoxCollider, Vector3, Vector3)>();
			foreach (GameObject g in objects)
				if (!g.pending && !g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is BoxCollider b && b.enabled && !b.destroyed)
						{
							b.Bounds(out Vector3 min, out Vector3 max);
							l.Add((b, min, max));
						}
			return l;
		}

		// Pairs that start to overlap this frame, when either is a trigger: OnTriggerEnter on both objects.
		static void Triggers()
		{
			var cols = Colliders();
			HashSet<long> now = new HashSet<long>();
			List<(Collider, Collider)> enter = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					var a = cols[i];
					var b = cols[j];
					// Neither collider needs a Rigidbody here, though Unity sends trigger messages
					// only when at least one of the pair has one.
					if (!(a.c.isTrigger || b.c.isTrigger) || ReferenceEquals(a.c.go, b.c.go)) continue;
					if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
					long key = ((long)Math.Min(a.c.id, b.c.id) << 32) | (uint)Math.Max(a.c.id, b.c.id);
					now.Add(key);
					if (!touching.Contains(key)) enter.Add((a.c, b.c));
				}
			touching = now;
			// Only OnTriggerEnter is sent. Unity also sends OnTriggerStay while a pair overlaps
			// and OnTriggerExit when it separates, and this stub never calls either.
			foreach ((Collider a, Collider b) in enter)
			{
				TriggerEnter(a, b);
				TriggerEnter(b, a);
			}
		}

		static void TriggerEnter(Collider self, Collider other)
		{
			if (self.destroyed || other.destroyed) return;
			foreach (Component c in self.go.components.ToArray())
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnTriggerEnter", other);
		}
	}
}
