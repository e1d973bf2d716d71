// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the game uses (Camera,
// colliders, Renderer, Material, ParticleSystem, audio, GUIText, textures, fonts, text assets), Physics
// (raycasts against box colliders), LayerMask and Resources.Load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// Orthographic projection through the camera's transform (it looks along its local +z).
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect => (Screen.width * rect.width) / (Screen.height * rect.height);
		public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

		// The first enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
					if (!g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy && g.camera is Camera c && c.enabled) return c;
				return null;
			}
		}
		public static Camera mainCamera => main;

		// Screen pixels (z = distance in front of the camera) to world space.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// The orthographic flag is ignored: this stub always projects orthographically,
			// whereas Unity uses a perspective projection when orthographic is false.
			Rect r = pixelRect;
			float h = orthographicSize, w = h * aspect;
			Vector3 local = new Vector3(((p.x - r.x) / r.width * 2f - 1f) * w, ((p.y - r.y) / r.height * 2f - 1f) * h, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			float h = orthographicSize, w = h * aspect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(r.x + (local.x / w + 1f) / 2f * r.width, r.y + (local.y / h + 1f) / 2f * r.height, local.z);
		}
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// World-space axis-aligned bounds of the box's eight corners.
		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + new Vector3(
					(i & 1) == 0 ? -size.x / 2 : size.x / 2, (i & 2) == 0 ? -size.y / 2 : size.y / 2, (i & 4) == 0 ? -size.z / 2 : size.z / 2));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material mat;
		/// <summary>
		/// The stored material itself is returned, or a new blank one named after the object; Unity
		/// instead gives each renderer its own copy of the shared material on first access.
		/// </summary>
		public Material material { get { return mat ?? (mat = new Material { name = name }); } set { mat = value; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) => scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one;
	}

	// Counts the particles emitted.
	public class ParticleSystem : Component
	{
		public int particleCount { get; private set; }
		/// <summary>
		/// The count only grows here, whereas Unity's particleCount counts the particles now alive
		/// and falls as they die.
		/// </summary>
		public void Emit(int count) { particleCount += count; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Nothing plays: isPlaying stays true until Stop, whereas Unity clears it when a clip that
		/// does not loop ends. Both PlayOneShot overloads do nothing, whereas Unity plays the clip
		/// once.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioClip : Object { }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { }
		// Headless: pixels are not kept, nothing is uploaded.
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Font : Object
	{
		Material mat;
		public Material material { get { return mat ?? (mat = new Material { name = name }); } set { mat = value; } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		// Against the enabled box colliders of active objects on the mask's layers; the nearest hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (var (c, min, max) in Engine.Colliders())
			{
				// Only box colliders are tested, unlike Unity, which hits every collider type. A
				// ray that starts inside a box hits it at distance 0, whereas Unity does not
				// report colliders that contain the ray's origin.
				if (((1 << c.gameObject.layer) & layerMask) == 0 || !Enter(ray, min, max, out float t) || t > distance) continue;
				distance = t;
				hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t), distance = t };
				found = true;
			}
			return found;
		}

		// Slab test: where the ray enters the box (0 when it starts inside).
		static bool Enter(Ray r, Vector3 min, Vector3 max, out float t)
		{
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float t0 = 0f, t1 = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { t = 0; return false; }
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				t0 = Math.Max(t0, Math.Min(a, b));
				t1 = Math.Min(t1, Math.Max(a, b));
			}
			t = t0;
			return t0 <= t1;
		}
	}

	// The project's layers, as the engine's tag manager holds them.
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "BoomerangTrigger", "BoomerangPlay" };
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
	}

	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));
		// A registered prefab; else a file under Host.ResourcesFolder (.txt: TextAsset, .guiskin: GUISkin with
		// one custom style name a line); else, when art is asked for, a blank placeholder; else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return type.IsInstanceOfType(prefab) ? prefab : null;
			string key = path + "|" + type.FullName;
			if (!Engine.assets.TryGetValue(key, out Object asset))
			{
				string file = Path.Combine(Host.ResourcesFolder, path);
				// Missing textures, materials, audio clips and fonts still come back as blank
				// assets, whereas Unity's Resources.Load returns null for a path that holds no
				// asset.
				if (File.Exists(file + ".txt")) asset = new TextAsset { text = File.ReadAllText(file + ".txt") };
				else if (File.Exists(file + ".guiskin"))
					asset = new GUISkin { customStyles = File.ReadAllLines(file + ".guiskin").Select(l => new GUIStyle { name = l.Trim() }).ToArray() };
				else if (typeof(Texture).IsAssignableFrom(type)) asset = type == typeof(Texture) ? new Texture2D() : (Object)Activator.CreateInstance(type);
				else if (type == typeof(Material) || type == typeof(AudioClip) || type == typeof(Font)) asset = (Object)Activator.CreateInstance(type);
				if (asset != null) asset.name = path.Substring(path.LastIndexOf('/') + 1);
				Engine.assets[key] = asset;
			}
			return asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}
	}
}
