// Stand-in for DOTween (DG.Tweening): transform tweens, sequences and paths, advanced on each engine frame in scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Only three of DOTween's many ease types exist here.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutCirc }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, TopDown2D }

	public abstract class Tween
	{
		public float timeScale = 1;
		internal object target;
		internal float duration, elapsed;
		internal int loops = 1, loopIdx;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal Action onComplete;
		internal bool started, killed;

		internal float Total => loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1);
		internal virtual void Begin() { }
		internal abstract void Apply(float f);

		float Eval(float f) => ease switch { Ease.Linear => f, Ease.OutCirc => MathF.Sqrt(1 - (f - 1) * (f - 1)), _ => f * (2 - f) };
		float End(int loop) => loopType == LoopType.Yoyo && loop % 2 == 1 ? 0 : 1;

		// Renders the tween at e seconds from its start, loops included.
		internal void Seek(float e)
		{
			if (target is UnityEngine.Object o && !o) { killed = true; return; }
			if (!started) { started = true; Begin(); }
			int n = duration > 0 ? (int)(e / duration) : 0;
			float p = duration > 0 ? e / duration - n : 1;
			if (loops >= 0 && n >= Math.Max(loops, 1)) { n = Math.Max(loops, 1) - 1; p = 1; }
			if (n != loopIdx) { Apply(Eval(End(loopIdx))); loopIdx = n; }
			Apply(Eval(loopType == LoopType.Yoyo && n % 2 == 1 ? 1 - p : p));
		}

		internal void Advance(float dt)
		{
			elapsed += dt * timeScale;
			Seek(elapsed);
			if (!killed && elapsed >= Total) { killed = true; onComplete?.Invoke(); }
		}

		internal void KillTween(bool complete)
		{
			if (killed) return;
			killed = true;
			if (complete && loops >= 0) { Seek(Total); onComplete?.Invoke(); }
		}
	}

	public static class TweenExtensions
	{
		// As in DOTween, killing a null tween does nothing.
		public static void Kill(this Tween t, bool complete = false) { if (t != null) t.KillTween(complete); }
	}

	public class Tweener : Tween
	{
		internal Action<int> onWaypoint;
		internal float lookAhead = -1;
		readonly Func<Tweener, Action<float>> begin;
		Action<float> set;

		internal Tweener(object target, float duration, Func<Tweener, Action<float>> begin, List<Tween> list = null)
		{
			this.target = target; this.duration = duration; this.begin = begin;
			DOTween.Add(this, list ?? DOTween.active);
		}
		internal override void Begin() => set = begin(this);
		internal override void Apply(float f) => set(f);
	}

	public class Sequence : Tween
	{
		internal readonly List<(float at, Tween tw, Action cb)> items = new List<(float, Tween, Action)>();
		float last = -1;

		internal Sequence() { ease = Ease.Linear; DOTween.Add(this, DOTween.active); }

		internal override void Apply(float f)
		{
			float t = f * duration;
			if (t < last)
			{
				for (int i = items.Count - 1; i >= 0; i--)
					if (items[i].tw is Tween c && c.started) { c.loopIdx = 0; c.Seek(0); }
				last = -1;
			}
			foreach (var (at, tw, cb) in items)
			{
				if (at > t) break;
				if (cb != null) { if (at > last) cb(); }
				else if (!tw.killed && at + tw.Total > last) tw.Seek(Math.Min(t - at, tw.Total));
			}
			last = t;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> active = new List<Tween>();

		/// <summary>
		/// Both arguments are ignored here, whereas DOTween's Init applies recycling and safe mode
		/// and returns an IDOTweenInit for chaining. In this stub a tween whose target object is
		/// destroyed is ended whatever useSafeMode says.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode) => Hook();
		public static Sequence Sequence() => new Sequence();

		/// <summary>
		/// DOTween's Kill also matches tweens by id and returns the number it killed; this one
		/// matches only by target and returns nothing.
		/// </summary>
		public static void Kill(object target, bool complete = false)
		{
			foreach (var t in active.ToArray()) if (t.target == target) t.KillTween(complete);
		}

		internal static void Hook() { Engine.FrameUpdate -= Update; Engine.FrameUpdate += Update; }
		static int frame;
		// Engine.Reset (frame count back to 0) drops the tweens of the world before it.
		internal static void Add(Tween t, List<Tween> list)
		{
			if (Time.frameCount < frame) { active.Clear(); Holoville.HOTween.HOTween.tweens.Clear(); }
			frame = Time.frameCount;
			list.Add(t);
			Hook();
		}

		static void Update() { Run(active); Run(Holoville.HOTween.HOTween.tweens); }

		// Like the engine, an error in one tween is logged and ends that tween only.
		static void Run(List<Tween> list)
		{
			foreach (var t in list.ToArray())
				if (!t.killed)
					try { t.Advance(Time.deltaTime); }
					catch (Exception e) { t.killed = true; Debug.LogError("Tween error: " + e); }
			list.RemoveAll(t => t.killed);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
		public static Tweener OnWaypointChange(this Tweener t, Action<int> action) { t.onWaypoint = action; return t; }
		public static Tweener SetLookAt(this Tweener t, float lookAhead) { t.lookAhead = lookAhead; return t; }

		public static Sequence Append(this Sequence s, Tween t)
		{
			DOTween.active.Remove(t);
			s.items.Add((s.duration, t, null));
			s.duration += t.Total;
			return s;
		}
		public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
		public static Sequence AppendCallback(this Sequence s, Action callback) { s.items.Add((s.duration, null, callback)); return s; }
	}

	public static class ShortcutExtensions
	{
		static Tweener To(Transform t, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
			=> new Tweener(t, d, _ => { Vector3 a = get(), b = end(a); return f => set(a + (b - a) * f); });
		static float Wrap(float a) => ((a % 360) + 540) % 360 - 180;

		public static Tweener DOMove(this Transform t, Vector3 to, float d) => To(t, d, () => t.position, v => t.position = v, _ => to);
		public static Tweener DOMoveY(this Transform t, float y, float d) => To(t, d, () => t.position, v => t.position = v, a => new Vector3(a.x, y, a.z));
		public static Tweener DOLocalMoveY(this Transform t, float y, float d) => To(t, d, () => t.localPosition, v => t.localPosition = v, a => new Vector3(a.x, y, a.z));
		public static Tweener DOScale(this Transform t, Vector3 to, float d) => To(t, d, () => t.localScale, v => t.localScale = v, _ => to);
		public static Tweener DOScale(this Transform t, float to, float d) => t.DOScale(Vector3.one * to, d);
		public static Tweener DOScaleY(this Transform t, float y, float d) => To(t, d, () => t.localScale, v => t.localScale = v, a => new Vector3(a.x, y, a.z));
		// Turns the shortest way to the given euler angles.
		public static Tweener DORotate(this Transform t, Vector3 to, float d) => To(t, d, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v),
			a => a + new Vector3(Wrap(to.x - a.x), Wrap(to.y - a.y), Wrap(to.z - a.z)));

		// Scale swings around its start vibrato times, fading out (randomness is not modelled: the swing is even on all axes).
		public static Tweener DOShakeScale(this Transform t, float d, float strength, int vibrato, float randomness)
			=> new Tweener(t, d, _ => { Vector3 a = t.localScale; return f => t.localScale = a + Vector3.one * (strength * (1 - f) * MathF.Sin(f * vibrato * 2 * MathF.PI)); });

		/// <summary>
		/// gizmoColor is ignored here, while DOTween uses it to draw the path as an editor gizmo.
		/// </summary>
		public static Tweener DOPath(this Transform t, Vector3[] path, float d, PathType type = PathType.Linear, PathMode mode = PathMode.Ignore, int resolution = 10, Color? gizmoColor = null)
			=> new Tweener(t, d, tw => Paths.Run(tw, v => t.position = v, Paths.Nodes(t.position, path, Vector3.zero, false),
				type == PathType.CatmullRom ? resolution : 1, tw.lookAhead >= 0 ? t : null, mode == PathMode.TopDown2D, tw.lookAhead));

		public static void DOKill(this Transform t, bool complete = false) => DOTween.Kill(t, complete);
	}

	// Paths through nodes (the start first) at constant speed; waypoint i is path point i, which is nodes[i + 1].
	internal static class Paths
	{
		internal static Vector3[] Nodes(Vector3 start, Vector3[] points, Vector3 offset, bool close)
		{
			var n = new List<Vector3> { start };
			foreach (var p in points) n.Add(p + offset);
			if (close) n.Add(start);
			return n.ToArray();
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
			=> (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;

		// res samples per leg (1 = straight legs); look, when set, is turned to face the way ahead (about the z axis when flat).
		internal static Action<float> Run(Tweener tw, Action<Vector3> set, Vector3[] nodes, int res, Transform look, bool flat, float ahead)
		{
			var pts = new List<Vector3> { nodes[0] };
			var len = new List<float> { 0 };
			var at = new float[nodes.Length];
			for (int i = 0; i + 1 < nodes.Length; i++)
			{
				for (int k = 1; k <= res; k++)
				{
					Vector3 p = res == 1 ? nodes[i + 1] : CatmullRom(nodes[Math.Max(i - 1, 0)], nodes[i], nodes[i + 1], nodes[Math.Min(i + 2, nodes.Length - 1)], (float)k / res);
					len.Add(len[len.Count - 1] + Vector3.Distance(pts[pts.Count - 1], p));
					pts.Add(p);
				}
				at[i + 1] = len[len.Count - 1];
			}
			float total = len[len.Count - 1];
			Vector3 At(float d)
			{
				int i = 1;
				while (i < pts.Count - 1 && len[i] < d) i++;
				if (i >= pts.Count) return pts[0];
				float seg = len[i] - len[i - 1];
				return seg > 0 ? pts[i - 1] + (pts[i] - pts[i - 1]) * ((d - len[i - 1]) / seg) : pts[i];
			}
			int fired = 0;
			tw.onWaypoint?.Invoke(0);
			return f =>
			{
				float d = f * total;
				Vector3 pos = At(d);
				set(pos);
				Vector3 dir = At(Math.Min(d + ahead * total, total)) - pos;
				if (look != null && dir.magnitude > 1e-6f)
					look.rotation = flat ? Quaternion.Euler(0, 0, MathF.Atan2(dir.y, dir.x) * 180 / MathF.PI) : Quaternion.LookRotation(dir);
				int w = 0;
				while (w + 2 < at.Length && at[w + 2] <= d) w++;
				if (w < fired) fired = w;
				for (; fired < w; fired++) tw.onWaypoint?.Invoke(fired + 1);
			};
		}
	}
}
