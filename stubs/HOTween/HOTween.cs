// Stand-in for HOTween (Holoville.HOTween): a Vector3 property moved along a path, run by the DOTween stand-in's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate { public delegate void TweenCallback(); }
}

namespace Holoville.HOTween.Path
{
	public class HOPath : MonoBehaviour { public Vector3[] Points; }
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Path
	{
		internal Vector3[] points;
		internal bool relative, is2D, closed, orient;

		public PlugVector3Path(Vector3[] path, bool isRelative, PathType type) { points = path; relative = isRelative; }
		public PlugVector3Path Is2D(bool on) { is2D = on; return this; }
		public PlugVector3Path ClosePath() { closed = true; return this; }
		public PlugVector3Path OrientToPath() { orient = true; return this; }
	}
}

namespace Holoville.HOTween
{
	using Holoville.HOTween.Core;
	using Holoville.HOTween.Plugins;

	public enum EaseType { Linear }
	public enum PathType { Linear }

	public class TweenParms
	{
		internal string prop;
		internal PlugVector3Path plug;
		internal int loops = 1;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string name, PlugVector3Path path) { prop = name; plug = path; return this; }
		public TweenParms Loops(int n) { loops = n; return this; }
		/// <summary>
		/// Ease ignores its argument in this stub, so every tween runs linear, unlike HOTween,
		/// which applies the given ease type.
		/// </summary>
		public TweenParms Ease(EaseType e) { return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = f; return this; }
	}

	public static class HOTween
	{
		internal static readonly List<DG.Tweening.Tween> tweens = new List<DG.Tweening.Tween>();

		/// <summary>
		/// Init ignores all three arguments here, while HOTween uses them to set up its manager
		/// instance.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstance, bool allowOverwriteManager) => DG.Tweening.DOTween.Hook();

		// The path starts at the property's value; relative points are offsets from it, a closed path returns to it.
		public static void To(object target, float duration, TweenParms p)
		{
			var prop = target.GetType().GetProperty(p.prop);
			var plug = p.plug;
			new DG.Tweening.Tweener(target, duration, tw =>
			{
				var start = (Vector3)prop.GetValue(target);
				return DG.Tweening.Paths.Run(tw, v => prop.SetValue(target, v), DG.Tweening.Paths.Nodes(start, plug.points, plug.relative ? start : Vector3.zero, plug.closed),
					1, plug.orient ? target as Transform : null, plug.is2D, 0.01f);
			}, tweens)
			{ loops = p.loops, ease = DG.Tweening.Ease.Linear, onComplete = p.onComplete == null ? null : () => p.onComplete() };
		}
	}
}
