using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Rooster;
using UnityEngine;

// The console host: starts the first scene, runs the frame loop and carries out the player's typed commands.
public class GameHost
{
	public List<string> Log = new List<string>();
	public AdServer Ads;
	readonly string prefsPath;
	readonly StringBuilder logs = new StringBuilder();
	Vector2[] lastTouch = new Vector2[0];
	float loadedAt;
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static readonly string[] Lifecycle = { "OnEnable", "OnDisable", "OnDestroy", "OnClick", "OnMouseDown", "OnMouseUp", "OnMouseDrag", "OnApplicationQuit", "OnApplicationPause" };

	public GameHost(string prefsPath = null) { this.prefsPath = prefsPath; }

	public void Start()
	{
		Engine.Reset();
		Engine.Log = s => { Log.Add(s); logs.AppendLine(s); };
		if (prefsPath != null) PlayerPrefs.FilePath = prefsPath;
		Ads = AdServer.Start();
		CrossAdsManager.configHost = Ads.Url;
		HTTPClientMain.address = Ads.Url;
		Prefabs.Create();
		Engine.SceneLoader = s => { loadedAt = Time.realtimeSinceStartup; Scenes.Load(s); };
		Application.LoadLevel("LoadingScene");
		Engine.Step();
	}

	public void Stop()
	{
		if (Ads != null) Ads.Stop();
		Ads = null;
	}

	public string Execute(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string output;
		try
		{
			// A scene just loaded runs a quarter of a second of its own (real) time before the player acts on it, as no person taps sooner.
			if (a.Length > 0 && a[0] != "wait") Steps(loadedAt + 0.25f - Time.realtimeSinceStartup);
			output = a.Length == 0 ? "" : Run(a[0], a.Skip(1).ToArray());
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			output = "error: " + (e is ArgumentException ? e.Message : e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]);
		}
		string text = (output.Length > 0 ? output.TrimEnd('\n') + "\n" : "") + logs;
		logs.Clear();
		return text;
	}

	string Run(string cmd, string[] a)
	{
		int need = cmd == "drag" ? 3 : cmd == "touch" ? 2 : cmd == "press" || cmd == "tap" || cmd == "wait" ? 1 : 0;
		if (a.Length < need) return Help;
		switch (cmd)
		{
			case "show": return Show();
			case "press": return Press(a[0], a.Length > 1 ? a[1] : null);
			case "tap": return Tap(Named(a[0]));
			case "drag": return Drag(Named(a[0]), F(a[1]), F(a[2]));
			case "touch": return Touch(a.Select(F).ToArray());
			case "key":
				if (a.Length == 0 || a[0] != "escape") break;
				Input.PressKey(KeyCode.Escape);
				Engine.Step();
				return "";
			case "wait":
				Steps(F(a[0]));
				return "";
		}
		return Help;
	}

	static void Steps(float seconds)
	{
		for (float t = seconds; t > 1e-4f; t -= Engine.FrameTime) Engine.Step();
	}

	const string Help = "commands: show | press Type.Method [NAME] | tap NAME | drag NAME X Y | touch X Y [X2 Y2] | key escape | wait SECONDS | quit";

	static float F(string s)
	{
		float f;
		if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) throw new ArgumentException("not a number: " + s);
		return f;
	}

	static IEnumerable<GameObject> Active()
	{
		Camera cam = Camera.main;
		return Engine.SceneObjects.Where(g => g.activeInHierarchy && !Hidden(g, cam)).ToList();
	}

	// A popup faded out by its TweenAlpha, or game text parked far off-screen, is not seen.
	static bool Hidden(GameObject g, Camera cam)
	{
		if ((g.GetComponent<tk2dTextMesh>() != null || g.GetComponent<tk2dBaseSprite>() != null || g.GetComponent<tk2dButton>() != null) && cam != null && Vector2.Distance(g.transform.position, cam.transform.position) > 10) return true;
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			var fade = t.GetComponent<TweenAlpha>();
			if (fade != null && fade.value <= 0f) return true;
		}
		return false;
	}

	static bool Tappable(GameObject g)
	{
		return g.GetComponent<tk2dButton>() != null || g.GetComponents<MonoBehaviour>().Any(b => b != null &&
			new[] { "OnClick", "OnMouseDown", "OnMouseUp" }.Any(m => b.GetType().GetMethod(m, All, null, Type.EmptyTypes, null) != null));
	}

	static IEnumerable<MethodInfo> Buttons(MonoBehaviour b)
	{
		return b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name.StartsWith("On") && m.ReturnType == typeof(void)
			&& m.GetParameters().Length == 0 && m.DeclaringType.IsSubclassOf(typeof(MonoBehaviour)) && !Lifecycle.Contains(m.Name));
	}

	// Name shown for an object: its own name, or Parent/Name when another object shares it, and #k for the k-th of the same.
	static string Label(GameObject g, List<GameObject> all)
	{
		string name = Path(g, all);
		var same = all.Where(o => Path(o, all) == name).ToList();
		return same.Count > 1 ? name + "#" + (same.IndexOf(g) + 1) : name;
	}

	static string Path(GameObject g, List<GameObject> all)
	{
		Transform p = g.transform.parent;
		return p != null && all.Count(o => o.name == g.name) > 1 ? p.name + "/" + g.name : g.name;
	}

	static IEnumerable<MonoBehaviour> Up(GameObject g)
	{
		for (Transform t = g.transform; t != null; t = t.parent)
			foreach (var b in t.GetComponents<MonoBehaviour>()) yield return b;
	}

	static bool Matches(GameObject g, string spec)
	{
		Transform t = g.transform;
		string[] parts = spec.Split('/');
		for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != parts[i]) return false;
		return true;
	}

	static GameObject Named(string spec)
	{
		int k = spec.Contains('#') ? int.Parse(spec.Substring(spec.LastIndexOf('#') + 1)) : 1;
		if (spec.Contains('#')) spec = spec.Substring(0, spec.LastIndexOf('#'));
		GameObject g = Active().Where(o => Matches(o, spec)).Skip(k - 1).FirstOrDefault();
		if (g == null) throw new ArgumentException("no active object " + spec);
		return g;
	}

	string Show()
	{
		var all = Active().ToList();
		var sb = new StringBuilder("scene: " + Engine.LoadedScene + "\n");
		foreach (var g in all)
		{
			var l = g.GetComponent<UILabel>();
			var t = g.GetComponent<tk2dTextMesh>();
			string text = l != null ? l.text : t != null ? t.text : null;
			if (!string.IsNullOrEmpty(text)) sb.Append("  ").Append(Path(g, all)).Append(": ").Append(text.Replace("\n", " / ")).Append('\n');
			var sprite = g.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append("  ").Append(Path(g, all)).Append(" [").Append(sprite.spriteName).Append("]\n");
		}
		Camera cam = ViewCamera();
		if (cam != null) sb.Append(FormattableString.Invariant($"camera: ({cam.transform.position.x:0.##}, {cam.transform.position.y:0.##}), size {cam.orthographicSize:0.##}\n"));
		var taps = all.Where(Tappable).Select(g => Label(g, all)).ToList();
		if (taps.Count > 0) sb.Append("tap: ").Append(string.Join(", ", taps)).Append('\n');
		foreach (var grp in all.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b != null && b.enabled)
			.GroupBy(b => b.GetType()))
		{
			var ms = Buttons(grp.First()).Select(m => m.Name).ToList();
			if (ms.Count == 0) continue;
			sb.Append("press ").Append(grp.Key.Name);
			if (grp.Count() > 1) sb.Append(" [").Append(string.Join(" ", grp.Select(b => Label(b.gameObject, all)))).Append(']');
			sb.Append(": ").Append(string.Join(" ", ms)).Append('\n');
		}
		return sb.ToString();
	}

	string Press(string target, string name)
	{
		int dot = target.LastIndexOf('.');
		string type = target.Substring(0, dot), method = target.Substring(dot + 1);
		var b = (name == null ? Active() : new[] { Named(name) }).SelectMany(Up)
			.FirstOrDefault(c => c != null && c.enabled && c.GetType().Name == type);
		if (b == null) throw new ArgumentException("no active " + type + (name != null ? " on " + name : ""));
		MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
		if (m == null) throw new ArgumentException(type + " has no public " + method + "()");
		m.Invoke(b, null);
		Engine.Step();
		return "";
	}

	string Tap(GameObject g)
	{
		var button = g.GetComponent<tk2dButton>();
		if (button != null) button.Tap();
		else if (g.GetComponents<MonoBehaviour>().Any(b => b != null && b.GetType().GetMethod("OnClick", All, null, Type.EmptyTypes, null) != null))
			g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		else
		{
			g.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			g.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		}
		Engine.Step();
		return "";
	}

	static Camera ViewCamera()
	{
		var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		return gm != null && gm.cameraGame != null ? gm.cameraGame.GetComponent<Camera>() : Camera.main;
	}

	string Drag(GameObject g, float x, float y)
	{
		Camera cam = ViewCamera();
		Func<Vector3, Vector3> screen = p => cam != null ? cam.WorldToScreenPoint(p) : p;
		Vector3 from = screen(g.transform.position), to = screen(new Vector3(x, y, 0));
		Input.mousePosition = from;
		g.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		for (int i = 1; i <= 10; i++)
		{
			Input.mousePosition = Vector3.Lerp(from, to, i / 10f);
			g.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			Engine.Step();
		}
		g.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		return "";
	}

	string Touch(float[] p)
	{
		int n = Math.Min(2, p.Length / 2);
		var pts = Enumerable.Range(0, n).Select(i => new Vector2(p[2 * i], p[2 * i + 1])).ToArray();
		bool moved = lastTouch.Length == n;
		Input.SetTouches(pts.Select(v => new Touch { position = v, phase = moved ? TouchPhase.Moved : TouchPhase.Began }).ToArray());
		lastTouch = pts;
		Engine.Step();
		return "";
	}

	public static void RunConsole(TextReader input, TextWriter output)
	{
		var host = new GameHost();
		host.Start();
		output.Write(host.Execute("show"));
		string line;
		while ((line = input.ReadLine()) != null && line.Trim() != "quit")
		{
			output.Write(host.Execute(line));
			output.Flush();
			if (host.Log.Contains("Quit")) break; // Application.Quit ends the game

		}
		host.Stop();
	}
}
