// Stand-in for the Unity engine (UnityEngine): the frame loop the host drives, lifecycle calls, coroutines, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 0.02f;
		public static event Action FrameUpdate, PhysicsStep;
		public static Action<string> SceneLoader;
		public static Action<string> Log = Console.WriteLine;
		public static string LoadedScene;
		internal static string pendingLevel;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), queue = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		internal class Timer { public MonoBehaviour b; public string m; public float at; public Object kill; }
		internal static readonly List<Timer> timers = new List<Timer>();
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int loading;

		public static IEnumerable<GameObject> SceneObjects { get { return Live(); } }
		internal static List<GameObject> Live() { return objects.Where(g => !g.dead && !g.IsAsset).ToList(); }

		public static void Step()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.realtimeSinceStartup += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			// With a time scale above zero, exactly one FixedUpdate pass and one physics step run
			// per frame, on the same FrameTime, whereas Unity runs FixedUpdate zero or more times
			// a frame on its own fixed time step.
			if (Time.timeScale > 0f)
			{
				Starts();
				Each("FixedUpdate");
				PhysicsStep?.Invoke();
				Triggers();
				Resume(true);
			}
			Starts();
			Each("Update");
			Resume(false);
			foreach (var t in timers.Where(t => t.at <= Time.time + 1e-4f).ToList())
			{
				timers.Remove(t);
				if (t.kill != null) Kill(t.kill);
				else if (!t.b.dead) Call(t.b, t.m);
			}
			FrameUpdate?.Invoke();
			Each("LateUpdate");
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (var g in objects.Where(g => g.transform.p == null && !g.ddol && !g.IsAsset).ToList()) Kill(g);
				LoadedScene = level;
				Load(() => SceneLoader?.Invoke(level));
			}
		}

		static bool Runs(MonoBehaviour b) { return !b.dead && b.on && b.awoken && !b.pending && b.go.activeInHierarchy && !b.go.IsAsset; }
		static void Starts()
		{
			foreach (var b in behaviours.ToArray()) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
		}
		static void Each(string m)
		{
			foreach (var b in behaviours.ToArray()) if (b.started && Runs(b)) Call(b, m);
		}

		public static void Load(Action build)
		{
			loading++;
			try { build(); }
			finally { loading--; }
			if (loading > 0) return;
			var q = queue.ToList();
			queue.Clear();
			foreach (var b in q) b.pending = false;
			foreach (var b in q) if (!b.dead && !b.go.IsAsset && b.go.activeInHierarchy) Up(b);
		}

		public static void MakePrefab(GameObject go)
		{
			go.asset = true;
			GameObject.Walk(go, g => { foreach (var b in g.comps.OfType<MonoBehaviour>()) { queue.Remove(b); b.pending = false; } });
		}

		public static void Reset()
		{
			foreach (var g in objects.Where(g => g.transform.p == null).ToList()) Kill(g);
			objects.Clear(); behaviours.Clear(); queue.Clear(); routines.Clear(); timers.Clear(); touching.Clear();
			FrameUpdate = null; PhysicsStep = null;
			pendingLevel = null; LoadedScene = null; loading = 0;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}
		internal static bool Call(Component b, string name, object arg = null)
		{
			var m = Method(b.GetType(), name);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && b is MonoBehaviour mb) StartCo(mb, e, null);
			}
			catch (Exception x) { Log("Exception: " + (x.InnerException ?? x)); }
			return true;
		}
		internal static void Send(GameObject g, string m, SendMessageOptions o)
		{
			bool got = false;
			if (g.activeInHierarchy) foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray()) got |= !b.dead && Call(b, m);
			if (!got && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
		}

		internal static void Attach(GameObject go, Component c, bool life)
		{
			c.go = go;
			go.comps.Add(c);
			if (!(c is MonoBehaviour b)) return;
			behaviours.Add(b);
			if (life) Wake(b);
		}
		static void Wake(MonoBehaviour b)
		{
			if (b.go.IsAsset) return;
			if (loading > 0) { b.pending = true; queue.Add(b); }
			else if (b.go.activeInHierarchy) Up(b);
		}
		static void Up(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.on && !b.dead && b.go.activeInHierarchy) Call(b, "OnEnable");
		}
		internal static void Activate(GameObject go, bool on)
		{
			if (go.IsAsset) return;
			foreach (var b in go.comps.OfType<MonoBehaviour>().ToArray())
			{
				if (b.pending || b.dead) continue;
				if (on) { if (go.activeInHierarchy) Up(b); }
				else { if (b.on && b.awoken) Call(b, "OnDisable"); StopCo(c => c.b == b); }
			}
			foreach (var t in go.transform.children.ToArray()) if (t.go.self) Activate(t.go, on);
		}
		internal static void Enabled(Behaviour c)
		{
			if (c is MonoBehaviour b && b.awoken && !b.pending && !b.dead && b.go.activeInHierarchy && !b.go.IsAsset) Call(b, b.on ? "OnEnable" : "OnDisable");
		}

		internal static void Kill(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Activate(g, false);
				Doom(g);
				g.transform.p?.children.Remove(g.transform);
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.on && b.awoken && c.go.activeInHierarchy) Call(b, "OnDisable");
					Gone(b);
				}
				c.go.comps.Remove(c);
				c.dead = true;
			}
			else o.dead = true;
		}
		static void Doom(GameObject g)
		{
			foreach (var t in g.transform.children.ToArray()) Doom(t.go);
			foreach (var c in g.comps.ToArray()) { if (c is MonoBehaviour b) Gone(b); c.dead = true; }
			g.dead = true;
			objects.Remove(g);
		}
		static void Gone(MonoBehaviour b)
		{
			if (b.awoken && !b.go.IsAsset) Call(b, "OnDestroy");
			StopCo(c => c.b == b);
			timers.RemoveAll(t => t.b == b);
			behaviours.Remove(b);
			queue.Remove(b);
		}

		internal static void Later(MonoBehaviour b, string m, float t, Object kill) { timers.Add(new Timer { b = b, m = m, at = Time.time + t, kill = kill }); }

		internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e, string name)
		{
			if (e == null) return null;
			if (!b.go.activeInHierarchy || b.dead)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { b = b, name = name };
			c.stack.Push(e);
			routines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCo(Predicate<Coroutine> which) { foreach (var c in routines) if (which(c)) c.done = true; }
		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount; c.until = 0f; c.fixedWait = false; c.wait = null;
			while (!c.done)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Log("Exception: " + x); c.done = true; return; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); c.done = c.stack.Count == 0; continue; }
				object y = e.Current;
				if (y is IEnumerator n) { c.stack.Push(n); continue; }
				if (y is WaitForSeconds w) c.until = Time.time + w.s;
				else if (y is WaitForFixedUpdate) c.fixedWait = true;
				else if (y is Coroutine k) c.wait = k;
				return;
			}
		}
		static void Resume(bool fixedPhase)
		{
			foreach (var c in routines.ToArray())
				if (!c.done && c.frame < Time.frameCount && c.fixedWait == fixedPhase && (c.wait == null || c.wait.done) && Time.time >= c.until - 1e-4f) Advance(c);
			routines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// Only enabled BoxCollider pairs on different objects are tested, by bounds overlap, and
		/// only OnTriggerEnter is sent, once when a pair starts touching; Unity also needs a
		/// Rigidbody on one side and sends OnTriggerStay and OnTriggerExit, which never come here.
		/// </summary>
		static void Triggers()
		{
			var cs = Live().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					BoxCollider a = cs[i], b = cs[j];
					if (a.go == b.go || !a.bounds.Overlaps(b.bounds)) continue;
					if (!now.Add((a, b)) || touching.Contains((a, b))) continue;
					foreach (var m in a.go.comps.OfType<MonoBehaviour>().ToArray()) if (m.awoken && !m.dead) Call(m, "OnTriggerEnter", b);
					foreach (var m in b.go.comps.OfType<MonoBehaviour>().ToArray()) if (m.awoken && !m.dead) Call(m, "OnTriggerEnter", a);
				}
			touching = now;
		}

		internal static Object Clone(Object original, Vector3? pos, Quaternion rot)
		{
			var src = original as GameObject ?? ((Component)original).go;
			var map = new Dictionary<Object, Object>();
			var dst = Dup(src, map, null);
			foreach (var kv in map.ToList()) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			dst.name = src.name + "(Clone)";
			if (pos.HasValue) { dst.transform.lp = pos.Value; dst.transform.lr = rot; }
			GameObject.Walk(dst, g => { foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray()) if (!b.dead) Wake(b); });
			return map[original];
		}
		static GameObject Dup(GameObject s, Dictionary<Object, Object> map, Transform parent)
		{
			var g = new GameObject(s.name) { tag = s.tag, self = s.self };
			map[s] = g;
			map[s.transform] = g.transform;
			var t = g.transform;
			if (parent == null) { t.lp = s.transform.position; t.lr = s.transform.rotation; t.ls = s.transform.lossyScale; }
			else { t.lp = s.transform.lp; t.lr = s.transform.lr; t.ls = s.transform.ls; t.p = parent; parent.children.Add(t); }
			foreach (var c in s.comps) if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); Attach(g, n, false); map[c] = n; }
			foreach (var ch in s.transform.children) Dup(ch.go, map, t);
			return g;
		}
		static readonly object Skip = new object();
		static bool Serialized(FieldInfo f) { return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !f.IsLiteral; }
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).on = fb.on;
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, from, to, map, 0, t.Namespace == "UnityEngine");
		}
		static void CopyDeclared(Type t, object from, object to, Dictionary<Object, Object> map, int d, bool all)
		{
			foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!all && !Serialized(f)) continue;
				var v = Copy(f.GetValue(from), map, d);
				if (v != Skip) f.SetValue(to, v);
			}
		}
		static object Copy(object v, Dictionary<Object, Object> map, int d)
		{
			// A null field stays null in the copy here, whereas Unity's serializer gives a null
			// field of a serializable custom class a new default instance when cloning.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			var t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (d > 8 || v is Delegate) return Skip;
			if (v is Array a && a.Rank == 1)
			{
				var r = (Array)a.Clone();
				for (int i = 0; i < r.Length; i++) { var x = Copy(a.GetValue(i), map, d + 1); r.SetValue(x == Skip ? null : x, i); }
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { var x = Copy(e, map, d + 1); l.Add(x == Skip ? null : x); }
				return l;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return Skip;
			var c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) CopyDeclared(bt, v, c, map, d + 1, false);
			return c;
		}
	}
}
