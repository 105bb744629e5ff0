// Stand-in for the Unity engine (UnityEngine): headless objects, components, hierarchy, transforms and lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int ids;
		int id = ++ids;
		internal bool dead;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && dead); }
		public override int GetHashCode() { return id; }
		static bool Dead(Object o) { return (object)o == null || o.dead; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T Instantiate<T>(T original) where T : Object
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) { var o = (Object)original.MemberwiseClone(); o.id = ++ids; return (T)o; }
			return (T)Engine.Clone(original, null, default(Quaternion));
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position, rotation); }
		/// <summary>
		/// With no delay the object is destroyed at once here, OnDisable and OnDestroy included,
		/// whereas Unity's Destroy waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object o, float t = 0f) { if (t > 0f) Engine.Later(null, null, t, o); else Engine.Kill(o); }
		/// <summary>
		/// For a child object this stub marks its root to survive scene loads, while Unity's
		/// DontDestroyOnLoad acts only on root objects and leaves a child unmarked with a warning.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			var g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.ddol = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectsOfType(typeof(T)).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => t == typeof(GameObject) ? new Object[] { g } : g.comps.Where(t.IsInstanceOfType).ToArray()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, ddol, asset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			Engine.Attach(this, transform = new Transform(), false);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !dead && (transform.p == null || transform.p.gameObject.activeInHierarchy); } }
		internal bool IsAsset { get { return transform.root.gameObject.asset; } }
		public void SetActive(bool v)
		{
			if (self == v || dead) return;
			bool was = activeInHierarchy;
			self = v;
			if (was != activeInHierarchy) Engine.Activate(this, !was);
		}
		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type t) { return comps.FirstOrDefault(t.IsInstanceOfType); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			Walk(this, g => { if (includeInactive || g.activeInHierarchy) r.AddRange(g.comps.OfType<T>()); });
			return r.ToArray();
		}
		internal static void Walk(GameObject g, Action<GameObject> a) { a(g); foreach (var c in g.transform.children.ToArray()) Walk(c.gameObject, a); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(t, true);
			Engine.Attach(this, c, true);
			return c;
		}
		public void SendMessage(string m) { Engine.Send(this, m, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string m, SendMessageOptions o) { Engine.Send(this, m, o); }
		/// <summary>
		/// Only an exact name matches here, while Unity's GameObject.Find also takes a
		/// slash-separated path through parent and child names.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get { return on; } set { if (on != value) { on = value; Engine.Enabled(this); } } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, pending;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCo(this, routine, null); }
		public Coroutine StartCoroutine(string method, object value = null)
		{
			var m = Engine.Method(GetType(), method);
			if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			return Engine.StartCo(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), method);
		}
		public void StopCoroutine(string method) { Engine.StopCo(c => c.b == this && c.name == method); }
		public void StopAllCoroutines() { Engine.StopCo(c => c.b == this); }
		public void Invoke(string method, float time) { Engine.Later(this, method, time, null); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position { get { return p == null ? lp : p.TransformPoint(lp); } set { lp = p == null ? value : p.InverseTransformPoint(value); } }
		public Quaternion rotation { get { return p == null ? lr : p.rotation * lr; } set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }
		public Transform root { get { return p == null ? this : p.root; } }
		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/')) if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }
		public Vector3 TransformPoint(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p == null ? v : p.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (p != null) v = p.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(lr) * (v - lp), ls);
		}
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
		public void SetParent(Transform np, bool worldPositionStays = true)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			p?.children.Remove(this);
			p = np;
			np?.children.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; ls = np == null ? ws : Div(ws, np.lossyScale); }
			if (was != go.activeInHierarchy) Engine.Activate(go, !was);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour b;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, fixedWait;
		internal int frame;
		internal float until;
		internal Coroutine wait;
	}
}
