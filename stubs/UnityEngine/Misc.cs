// Stand-in for the Unity engine (UnityEngine): time, input, screen, camera, renderers, particles, colliders, audio, assets, PlayerPrefs, Application, Debug and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>
	/// Engine classes keep their state in settable statics, and actions such as audio, URLs and
	/// vibration only become Engine.Log lines, unlike Unity, where Time and Screen values are
	/// read-only and those actions act on the device.
	/// </summary>
	public static class Time
	{
		public static float timeScale = 1f, deltaTime, time, unscaledDeltaTime, realtimeSinceStartup;
		public static int frameCount;
		internal static void Reset() { timeScale = 1f; deltaTime = time = unscaledDeltaTime = realtimeSinceStartup = 0f; frameCount = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary }
	public enum KeyCode { Escape = 27 }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] touchList = new Touch[0];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// SetTouches and PressKey are not in Unity; touches and keys set here hold until EndFrame
		/// clears them.
		/// </summary>
		public static void SetTouches(params Touch[] t) { touchList = t; }
		public static void PressKey(KeyCode k) { keys.Add(k); }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k); }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		internal static void EndFrame() { touchList = new Touch[0]; keys.Clear(); }
		internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				var cs = Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Camera>()).Where(c => c.enabled).ToList();
				// Falls back to any enabled camera when none is tagged MainCamera, unlike Unity,
				// which gives null.
				return cs.FirstOrDefault(c => c.tag == "MainCamera") ?? cs.FirstOrDefault();
			}
		}
		float Unit { get { return 2f * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var p = transform.position;
			return new Vector3(p.x + (s.x - Screen.width / 2f) * Unit, p.y + (s.y - Screen.height / 2f) * Unit, p.z + s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var p = transform.position;
			return new Vector3((w.x - p.x) / Unit + Screen.width / 2f, (w.y - p.y) / Unit + Screen.height / 2f, w.z - p.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
		public void SetPosition(int i, Vector3 p)
		{
			if (i < 0 || i >= positions.Length) Debug.LogError("LineRenderer.SetPosition index " + i + " out of bounds!");
			else positions[i] = p;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() { Engine.Log("Particles " + name + ": play"); }
		public void Stop() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal Rect bounds
		{
			get
			{
				var c = transform.TransformPoint(center);
				var s = Vector3.Scale(size, transform.lossyScale);
				float w = Math.Abs(s.x), h = Math.Abs(s.y);
				return new Rect(c.x - w / 2, c.y - h / 2, w, h);
			}
		}
	}

	public class TextAsset : Object
	{
		string t;
		public TextAsset(string text) { t = text; }
		public string text { get { return t; } }
		public override string ToString() { return t; }
	}
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		/// <summary>
		/// Only checks the PNG signature letters and decodes nothing, unlike Unity, which loads PNG
		/// or JPG data into the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 3 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		float started;
		public bool isPlaying { get { return playing && (loop || clip == null || Time.realtimeSinceStartup - started < clip.length); } }
		public void Play() { playing = true; started = Time.realtimeSinceStartup; Record(clip, loop ? " (loop)" : ""); }
		public void Stop() { if (isPlaying && clip != null) Engine.Log("Audio " + name + ": stop " + clip.name); playing = false; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { Record(c, " (one shot)"); }
		void Record(AudioClip c, string how) { Engine.Log("Audio " + name + ": play " + (c == null ? "nothing" : c.name) + how); }
	}

	public static class Resources
	{
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Register(string path, Object asset) { assets[path] = asset; }
		internal static void Reset() { assets.Clear(); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out var a) && a && type.IsInstanceOfType(a)) return a;
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (var ext in new[] { ".txt", ".json", ".bytes" })
			{
				var f = Path.Combine(Root, path + ext);
				if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public static class PlayerPrefs
	{
		static string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
		static Dictionary<string, object> data;
		public static string FilePath { get { return file; } set { file = value; data = null; } }
		static Dictionary<string, object> D
		{
			get
			{
				if (data == null)
					data = (File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) : null) ?? new Dictionary<string, object>();
				return data;
			}
		}
		/// <summary>
		/// Writes the file on every set, unlike Unity, which keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, object v) { D[key] = v; Save(); }
		public static void Save() { File.WriteAllText(file, JsonConvert.SerializeObject(D, Formatting.Indented)); }
		public static int GetInt(string key, int defaultValue = 0) { return D.TryGetValue(key, out var v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return D.TryGetValue(key, out var v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return D.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
		public static void DeleteAll() { D.Clear(); Save(); }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void OpenURL(string url) { Engine.Log("OpenURL " + url); }
		public static void Quit() { Engine.Log("Quit"); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Log("Vibrate"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message + ""); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type t0) { m_Type0 = t0; } }
}
