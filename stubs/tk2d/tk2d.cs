// Stand-in for the 2D Toolkit plug-in (tk2d): headless sprites, animator, text mesh, camera and button.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	[SerializeField] string spriteName;
	[SerializeField] int sortingOrder;

	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

	public void SetSprite(string name) { spriteName = name; }

	public int SortingOrder
	{
		get { return sortingOrder; }
		set
		{
			sortingOrder = value;
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.sortingOrder = value;
		}
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30f;
	public int[] frames = new int[0];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public List<tk2dSpriteAnimationClip> Library = new List<tk2dSpriteAnimationClip>();
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public int CurrentFrame { get; private set; }
	public bool IsPlaying { get; private set; }
	float clipTime;

	public tk2dSpriteAnimationClip AddClip(string name, int frameCount)
	{
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = name, frames = new int[frameCount] };
		Library.Add(clip);
		return clip;
	}

	public tk2dSpriteAnimationClip GetClipByName(string name) { return Library.Find(c => c.name == name); }

	tk2dSpriteAnimationClip Current { get { return CurrentClip ?? (Library.Count > 0 ? Library[0] : null); } }

	public void Play() { Play(Current); }

	public void Play(string name) { Play(GetClipByName(name)); }

	void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null) return;
		if (clip != CurrentClip) { CurrentClip = clip; CurrentFrame = 0; clipTime = 0; }
		IsPlaying = true;
	}

	public void SetFrame(int frame)
	{
		CurrentClip = Current;
		if (CurrentClip == null || CurrentClip.frames.Length == 0) return;
		int n = CurrentClip.frames.Length;
		CurrentFrame = (frame % n + n) % n;
		clipTime = CurrentFrame / CurrentClip.fps;
	}

	public void Stop() { IsPlaying = false; }

	public void StopAndResetFrame() { IsPlaying = false; CurrentFrame = 0; clipTime = 0; }

	void Update()
	{
		if (!IsPlaying || CurrentClip == null || CurrentClip.frames.Length == 0) return;
		clipTime += Time.deltaTime;
		// Always loops; tk2d clips also have wrap modes such as Once.
		CurrentFrame = (int)(clipTime * CurrentClip.fps) % CurrentClip.frames.Length;
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dCameraSettings
{
	readonly Camera cam;
	internal tk2dCameraSettings(Camera cam) { this.cam = cam; }
	public float orthographicSize { get { return cam.orthographicSize; } set { cam.orthographicSize = value; } }
}

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraSettings CameraSettings { get { return new tk2dCameraSettings(GetComponent<Camera>()); } }
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public Camera viewCamera;
	public event ButtonHandlerDelegate ButtonDownEvent;

	public void Tap()
	{
		if (enabled && gameObject.activeInHierarchy && ButtonDownEvent != null) ButtonDownEvent(this);
	}
}
