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
		public int GetInstanceID() { return id; }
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
		public static void Destroy(Object o, float t = 0f) { if (t > 0f) Engine.Later(null, null, t, o); else Engine.Kill(o); }
		public static void DestroyImmediate(Object o) { Engine.Kill(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			var g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.ddol = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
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
		public int layer;
		public Transform transform { get; private set; }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			Engine.Attach(this, transform = new Transform(), false);
			foreach (var t in components) AddComponent(t);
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
		public bool CompareTag(string t) { return tag == t; }
		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type t) { return comps.FirstOrDefault(t.IsInstanceOfType); }
		public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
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
				foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			var c = (Component)Activator.CreateInstance(t, true);
			Engine.Attach(this, c, true);
			return c;
		}
		public void SendMessage(string m) { Engine.Send(this, m, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string m, object arg) { Engine.Send(this, m, arg, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string m, SendMessageOptions o) { Engine.Send(this, m, null, o); }
		public void SendMessage(string m, object arg, SendMessageOptions o) { Engine.Send(this, m, arg, o); }
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string m) { go.SendMessage(m); }
		public void SendMessage(string m, object arg) { go.SendMessage(m, arg); }
		public void SendMessage(string m, SendMessageOptions o) { go.SendMessage(m, o); }
		public void SendMessage(string m, object arg, SendMessageOptions o) { go.SendMessage(m, arg, o); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get { return on; } set { if (on != value) { on = value; Engine.Enabled(this); } } }
		public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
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
		public void StopCoroutine(IEnumerator routine) { Engine.StopCo(c => c.b == this && c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCo(c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCo(c => c.b == this); }
		public void Invoke(string method, float time) { Engine.Later(this, method, time, null); }
		public void CancelInvoke() { Engine.timers.RemoveAll(t => t.b == this); }
		public void CancelInvoke(string method) { Engine.timers.RemoveAll(t => t.b == this && t.m == method); }
		public bool IsInvoking() { return Engine.timers.Any(t => t.b == this); }
		public bool IsInvoking(string method) { return Engine.timers.Any(t => t.b == this && t.m == method); }
		public static void print(object message) { Debug.Log(message); }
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
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Transform root { get { return p == null ? this : p.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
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
		public void Translate(Vector3 v, Space relativeTo = Space.Self) { position += relativeTo == Space.World ? v : rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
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
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, fixedWait;
		internal int frame;
		internal float until;
		internal Coroutine wait;
	}
}
