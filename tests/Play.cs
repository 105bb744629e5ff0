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
		// The cross-promotion's new game counts as downloaded, so its prompt stands over no other job's screen.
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
