using System.Collections.Generic;
using UnityEngine;

// Helpers that build scene objects and prefabs in code, as the engine would load them from a scene.
public static class Build
{
	public static GameObject Go(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; }
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		var l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, Transform parent, string sprite)
	{
		var s = Add<UISprite>(name, parent);
		s.spriteName = sprite;
		return s;
	}

	public static tk2dTextMesh Text(string name, Transform parent, string text = "")
	{
		var t = Add<tk2dTextMesh>(name, parent);
		t.text = text;
		return t;
	}

	public static T At<T>(T c, float x, float y) where T : Component
	{
		c.transform.localPosition = new Vector3(x, y, 0);
		return c;
	}

	// A fade that starts unseen (the host's show skips what it hides) and plays over 0.3 s.
	public static TweenAlpha Fade(GameObject go)
	{
		var fade = go.AddComponent<TweenAlpha>();
		fade.from = fade.value = 0f;
		fade.duration = 0.3f;
		return fade;
	}

	public static T Prefab<T>(string name) where T : Component
	{
		return Go(name).AddComponent<T>();
	}

	public static T Done<T>(T x) where T : Component
	{
		Engine.MakePrefab(x.gameObject);
		return x;
	}

	// A popup that fades in and slides up when shown; faded out it is not on screen (the host's show skips it).
	static T Popup<T>(string name, Transform parent) where T : Component
	{
		var p = Add<T>(name, parent);
		Fade(p.gameObject);
		var slide = p.gameObject.AddComponent<TweenPosition>();
		slide.from = p.transform.localPosition = new Vector3(0, -640, 0);
		slide.duration = 0.3f;
		return p;
	}

	public static PopupConfirm ConfirmPopup(Transform parent)
	{
		var p = Popup<PopupConfirm>("PopupConfirm", parent);
		p.tweenAlpha = p.GetComponent<TweenAlpha>();
		p.tweenPosition = p.GetComponent<TweenPosition>();
		p.txtTitle = Label("TxtTitle", p.transform);
		p.txtMessage = Label("TxtMessage", p.transform);
		return p;
	}

	public static PopupSettings SettingsPopup(Transform parent)
	{
		var p = Popup<PopupSettings>("PopupSettings", parent);
		p.tweenAlpha = p.GetComponent<TweenAlpha>();
		p.tweenPosition = p.GetComponent<TweenPosition>();
		p.musicPosition = Switch("Music", p.transform);
		p.cangatMusic = p.musicPosition.transform;
		p.soundPosition = Switch("Sound", p.transform);
		p.cangatSound = p.soundPosition.transform;
		p.gridList = new List<UISprite> { Add<UISprite>("GridHide", p.transform), Add<UISprite>("GridDrag", p.transform), Add<UISprite>("GridAlways", p.transform) };
		p.buttonVibrate = Add<UISprite>("Vibrate", p.transform);
		var reset = Go("ResetProgress", p.transform);
		reset.AddComponent<UIButton>();
		reset.AddComponent<UIButtonScale>();
		p.buttonResetProgress = Add<UISprite>("ResetIcon", reset.transform);
		return p;
	}

	// An on/off switch knob: forward slides it to off, reverse back to on.
	static TweenPosition Switch(string name, Transform parent)
	{
		var t = Add<TweenPosition>(name, parent);
		t.from = new Vector3(-27.69f, -3.41f, 0);
		t.to = new Vector3(26.8f, -3.41f, 0);
		t.duration = 0.2f;
		return t;
	}
}
