using System;
using System.IO;
using System.Linq;

// A fresh host on its own saved-data file for each test, driven by the player's typed commands.
public class Play : IDisposable
{
	public readonly GameHost Host;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "td-test-" + Guid.NewGuid().ToString("N") + ".json");

	public Play()
	{
		// The cross-promotion's new game counts as downloaded, so its prompt stands over no other screen.
		UnityEngine.PlayerPrefs.FilePath = prefs;
		UnityEngine.PlayerPrefs.SetInt("download_new_game", 1);
		Host = new GameHost(prefs);
		Host.Start();
	}

	public string Do(params string[] lines)
	{
		return string.Concat(lines.Select(Host.Execute));
	}

	public string ToWorld()
	{
		return Do("wait 3");
	}

	// World map, level button, difficulty (Casule, Tough or Heroic): the upgrade scene.
	public string ToUpgrade(int level = 1, string mode = "Casule")
	{
		return ToWorld() + Do("tap Level" + level, "press PanelGameMode.OnClick" + mode);
	}

	public string ToGame(int level = 1, string mode = "Casule")
	{
		return ToUpgrade(level, mode) + Do("press MenuManager.OnClickPlayGame");
	}

	public void Dispose()
	{
		Host.Stop();
		File.Delete(prefs);
	}
}

// What the tests share: the scene's object, a label's text in `show`, and commands none of which may be refused.
public static class Commands
{
	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	// The text `show` gives for a label, or null when it is not on screen.
	public static string L(string show, string name)
	{
		string line = show.Split('\n').FirstOrDefault(l => l.StartsWith("  " + name + ": "));
		return line == null ? null : line.Substring(name.Length + 4);
	}

	public static string Do(Play p, params string[] c)
	{
		string o = p.Do(c);
		Xunit.Assert.DoesNotContain("error:", o);
		Xunit.Assert.DoesNotContain("Exception", o);
		return o;
	}

	public static string Show(Play p, params string[] c) { return Do(p, c.Append("show").ToArray()); }

	// Frames pass until done, up to max seconds of game time.
	public static void Until(Play p, Func<bool> done, float max = 25)
	{
		for (float t = 0; !done(); t += 0.02f)
		{
			Xunit.Assert.True(t < max, "timed out");
			Do(p, "wait 0.02");
		}
	}
}
