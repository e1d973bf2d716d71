// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms, behaviours,
// coroutine yield instructions and the script attributes. Headless; the lifecycle lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		// As in the engine, a destroyed object compares equal to null and converts to false.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => id;
		/// <summary>
		/// The type part is the short class name, such as "Player (GameObject)"; Unity prints the
		/// namespaced type name, as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.id = ++lastId; return o; }

		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Transform tf;
		internal bool selfActive = true, pending, asset;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tf = new Transform { go = this };
			components.Add(tf);
			Engine.Created(this);
		}

		public GameObject gameObject => this;
		public Transform transform => tf;
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUIText guiText => GetComponent<GUIText>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		// The object's own flag (old API); what runs depends on activeInHierarchy.
		public bool active
		{
			get { return selfActive; }
			set { if (selfActive == value) return; selfActive = value; Engine.Refresh(this); }
		}
		public bool activeInHierarchy => selfActive && (tf.parentT is null || tf.parentT.go.activeInHierarchy);

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Engine.Tree(this)) g.selfActive = state;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = Engine.NewComponent(this, type);
			if (c is MonoBehaviour b && !pending && !asset) Engine.RefreshOne(b);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default(T);
		public T[] GetComponents<T>()
		{
			List<T> l = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T t) l.Add(t);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			foreach (GameObject g in Engine.Tree(this))
				if (includeInactive || g.activeInHierarchy) l.AddRange(g.GetComponents<T>());
			return l.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour b && !b.destroyed && Engine.Send(b, methodName, value)) found = true;
			if (!found)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active scene objects only; assets (registered prefabs) are not in the scene.
		public static GameObject Find(string name)
		{
			// The whole argument is compared with each object's own name, so a name containing '/'
			// finds nothing here, whereas Unity treats it as a path through the hierarchy.
			foreach (GameObject g in Engine.objects)
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.tf;
		public override string name { get { return go?.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer => go.renderer;
		public Collider collider => go.collider;
		public Camera camera => go.camera;
		public AudioSource audio => go.audio;
		public GUIText guiText => go.guiText;
		public ParticleSystem particleSystem => go.particleSystem;

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Norm(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position
		{
			get { return parentT is null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT is null ? lr : parentT.rotation * lr; }
			set { lr = Norm(parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value); }
		}
		/// <summary>
		/// The local scales are multiplied component by component, ignoring rotations; Unity
		/// derives lossyScale from the world matrix, so the two differ when a rotated child sits
		/// under a parent with non-uniform scale.
		/// </summary>
		public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);

		// Setting the parent keeps the world position, rotation and (as far as it can) scale.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (ReferenceEquals(value, parentT)) return;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				Attach(value);
				position = wp;
				rotation = wr;
				localScale = value is null ? ws : Div(ws, value.lossyScale);
				Engine.Refresh(go);
			}
		}
		internal void Attach(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(ls, p);
			return parentT is null ? q : parentT.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentT is null ? p : parentT.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (q - lp), ls);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}
		// A direct child by name, or a path of names separated by '/'.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => !c.destroyed && c.name == part);
				if (t is null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = lr * Quaternion.Euler(xAngle, yAngle, zAngle); }
		// Old API: angle in radians around an axis in local space.
		public void RotateAroundLocal(Vector3 axis, float angle) { localRotation = lr * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		static Quaternion Norm(Quaternion q)
		{
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; if (this is MonoBehaviour b && go != null && !go.pending && !go.asset) Engine.RefreshOne(b); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state: Awake called, Start called, OnEnable in effect.
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = Engine.Call(this, methodName, value == null ? new object[0] : new[] { value });
			return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;      // what it yielded last
		internal int frame;        // the frame it yielded in
		internal double until;     // WaitForSeconds: scaled time to resume at
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu path is discarded; in Unity it places the script under that path in the
		/// editor's component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}
}
