// Stand-in for the NGUI plug-in: headless widgets, grid, buttons, real-time tweens, event delegates, NGUITools.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Pivot pivot = Pivot.Center;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>
/// UIButton has no members here, unlike NGUI's, which carries click handlers and state colors.
/// </summary>
public class UIButton : MonoBehaviour { }

public class UIButtonScale : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(i * 200f, 0, list[i].localPosition.z);
	}
}

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();
	readonly Callback callback;
	public EventDelegate(Callback call) { callback = call; }
	public void Execute() { if (callback != null) callback(); }
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float tweenFactor;
	int direction;

	public void PlayForward() { direction = 1; }

	public void PlayReverse() { direction = -1; }

	protected void Update()
	{
		if (direction == 0) return;
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		float end = direction > 0 ? 1f : 0f;
		tweenFactor = Mathf.Clamp01(tweenFactor + direction * step);
		if (Mathf.Abs(end - tweenFactor) < 1e-4f) tweenFactor = end;
		Sample(tweenFactor);
		if (tweenFactor == end)
		{
			direction = 0;
			foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
		}
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float value = 1f;

	protected override void Sample(float factor)
	{
		value = Mathf.Lerp(from, to, factor);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color.a = value;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public static class NGUITools
{
	/// <summary>
	/// A null parent throws here, whereas NGUI's AddChild skips the parenting and returns the
	/// unparented copy; the parent's layer is not copied to the child either.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}
}
