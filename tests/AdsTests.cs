/*
 * Drives the game through Play and checks cross-promotion and the ad service against the host's ad
 * server, using the requests it records, the host log and what the show command prints. Each test
 * opens its own Play in a using block and usually reaches the world map with ToWorld. It then
 * issues commands through Do and waits with Until for work that finishes later. The helpers read
 * the request list and the log. Serve replaces the server so that a test can serve edited copies
 * of the data files.
 */
using System;
using System.IO;
using System.Linq;
using Rooster;
using UnityEngine;
using Xunit;
using static Commands;

public class AdsTests
{
	/// <summary>
	/// Matches the whole path and query exactly, so the order of query parameters matters.
	/// </summary>
	static bool Asked(Play p, string request) { return p.Host.Ads.Requests.Contains(request); }

	static bool Logged(Play p, string line) { return p.Host.Log.Contains(line); }

	/// <summary>
	/// PromptsOncePerContextAndNewGameUntilDownloaded takes a rise in this count as the sign that a
	/// newly fetched config has been handled.
	/// </summary>
	static int Configs(Play p) { return p.Host.Log.Count(l => l == "ca-app-pub-0000000000000000/1111111111"); }

	// The host's ads server swapped for one serving dir.
	static void Serve(Play p, string dir)
	{
		// Stops the host's current server first, then points both configHost and
		// HTTPClientMain.address at the new one, so the config fetch and the API calls both reach
		// the given dir.
		p.Host.Stop();
		p.Host.Ads = AdServer.Start(dir);
		CrossAdsManager.configHost = HTTPClientMain.address = p.Host.Ads.Url;
	}

	[Fact]
	public void CrossPromotionOnTheWorldMap()
	{
		using var p = new Play();
		p.ToWorld();
		var cross = UnityEngine.Object.FindObjectOfType<CrossAdsManager>();
		// The icon texture arrives asynchronously, so the test waits for it before checking the
		// logs.
		Until(p, () => cross.adsIcon.mainTexture != null);
		Assert.True(Logged(p, "ca-app-pub-0000000000000000/1111111111") && Logged(p, "ca-app-pub-0000000000000000/2222222222"));
		Assert.True(GameContext.Instance.IsGooglePlus() && GameContext.Instance.IsAdmobInRestartGame());
		// After 0.4 s with the stock data, no popup title is on screen.
		Assert.DoesNotContain("TxtTitle", p.Do("wait 0.4", "show"));
		Texture first = cross.adsIcon.mainTexture;
		p.Do("press CrossAdsManager.OnClickFloatAds");
		Assert.True(Logged(p, "[Analytics] ClickCrossAds: Space Blaster") && Logged(p, "OpenURL https://play.example/space-blaster"));
		// After 5 s the icon moves to the next ad, so the texture must change before the second
		// click.
		p.Do("wait 5");
		Until(p, () => cross.adsIcon.mainTexture != first);
		p.Do("press CrossAdsManager.OnClickFloatAds");
		Assert.True(Logged(p, "[Analytics] ClickCrossAds: Ocean Run") && Logged(p, "OpenURL https://play.example/ocean-run"));
		p.Do("wait 5");
		// The third period shows the first ad again with the same texture object, and /ad1.png was
		// requested once, so the image is reused rather than fetched again.
		Assert.Same(first, cross.adsIcon.mainTexture);
		Assert.Single(p.Host.Ads.Requests, r => r == "/ad1.png");

		cross.LoadCrossAds(CrossAdsManager.configHost + "/CrossAdsConfigAndroid_td2.txt", false, true);
		string show = p.Do("show");
		Assert.Contains("0/LbTitle: Space Blaster", show);
		Assert.Contains("1/LbTitle: Ocean Run", show);
		// Clearing the log leaves only the tap's OpenURL line, proving that tapping entry 1 opens
		// just that game.
		p.Host.Log.Clear();
		p.Do("tap 1");
		Assert.Equal(new[] { "OpenURL https://play.example/ocean-run" }, p.Host.Log.Where(l => l.StartsWith("OpenURL")));
	}

	[Fact]
	public void PromptsOncePerContextAndNewGameUntilDownloaded()
	{
		using var p = new Play();
		// Works on a fresh temp copy of the served files, so the edits below leave the shared data
		// untouched.
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ads-" + Guid.NewGuid().ToString("N"))).FullName;
		foreach (var f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "AdServerData")))
			File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		string config = Path.Combine(dir, "CrossAdsConfigAndroid_td2.txt"), text = File.ReadAllText(config);
		// Raising upgradeVersion from 8 to 9 makes the first map visit show the Update popup.
		File.WriteAllText(config, text.Replace("\"upgradeVersion\":8", "\"upgradeVersion\":9"));
		// Clears any saved download flag, so the New Game prompt is not held back.
		PlayerPrefs.DeleteKey("download_new_game");
		File.WriteAllText(Path.Combine(dir, "getActiveGame.json"), "null");
		Serve(p, dir);
		// Notes the config count, runs the action and waits for a newer config, then waits 0.4 s
		// and returns the screen, so each check reads the screen after the fresh config.
		Func<Action, string> visit = go =>
		{
			int n = Configs(p);
			go();
			Until(p, () => Configs(p) > n);
			return p.Do("wait 0.4", "show");
		};
		// Enters level 1's mode panel and returns to the world, giving a new map visit within the
		// same session.
		Action back = () => p.Do("tap Level1", "press PanelGameMode.OnClickCasule", "press MenuManager.OnClickButtonBackToWorld");
		// Serve runs after Start, so the restarted host still serves the edited dir.
		Action restart = () => { p.Host.Stop(); p.Host.Start(); Serve(p, dir); p.ToWorld(); };
		Assert.Contains("TxtTitle: Update", visit(() => p.ToWorld()));
		p.Do("press PopupConfirm.OnClickYes");
		Assert.True(Logged(p, "OpenURL https://play.example/tower-defense"));
		Assert.DoesNotContain("TxtTitle", visit(back));
		// An active game of "null" stops the ads fetch before getAllAds.
		Assert.DoesNotContain(p.Host.Ads.Requests, r => r.StartsWith("/getAllAds/"));

		// Restoring version 8 drops the Update prompt, so the New Game prompt shows instead.
		File.WriteAllText(config, text);
		Assert.Contains("TxtTitle: New Game", visit(back));
		p.Do("press PopupConfirm.OnClickNo");
		// Answering No hides the prompt for the rest of the session, but the restart below shows
		// it again.
		Assert.DoesNotContain("TxtTitle", visit(back));
		Assert.Contains("TxtTitle: New Game", visit(restart));
		p.Do("press PopupConfirm.OnClickYes");
		// Answering Yes stores download_new_game = 1, after which even a restart shows no prompt.
		Assert.Equal(1, PlayerPrefs.GetInt("download_new_game"));
		Assert.True(Logged(p, "OpenURL https://play.example/space-blaster"));
		Assert.DoesNotContain("TxtTitle", visit(restart));
		Directory.Delete(dir, true);
	}

	[Fact]
	public void MapWorksWhenTheAdsHostDoesNotAnswer()
	{
		using var p = new Play();
		// Stopping the host before ToWorld leaves the config and API requests unanswered.
		p.Host.Stop();
		string output = p.ToWorld();
		// Waits until both failures appear in the log before pressing anything else.
		Until(p, () => p.Host.Log.Any(l => l.Contains("/CrossAdsConfigAndroid_td2.txt:")) && p.Host.Log.Any(l => l.Contains("/getGameInfo/")));
		output += p.Do("press RoosterAdManager.ShowGooglePlus", "tap Level1", "press PanelGameMode.OnClickCasule", "show");
		Assert.True(Logged(p, "[GooglePlus] showGooglePlus"));
		Assert.Contains("scene: UpgradeScene", output);
		Assert.DoesNotContain("error", output);
	}

	[Fact]
	public void AdServiceOnStart()
	{
		using var p = new Play();
		p.ToWorld();
		var ads = UnityEngine.Object.FindObjectOfType<RoosterAdManager>();
		// Waits for gameInfo and the ad2 view log before checking the other start-up requests.
		Until(p, () => ads.gameInfo != null && Asked(p, "/addLogs/?objectType=gameAd&detail=ad2&type=view&userId=player"));
		string url = p.Host.Ads.Url;
		Assert.True(Asked(p, "/getGameInfo/?gameId=td2") && Asked(p, "/getActiveGame/?userId=player&gameId=td2") && Asked(p, "/getAllAds/?userId=player&gameId=td2"));
		Assert.True(Asked(p, "/addLogs/?objectType=activeInDay&detail=td2&type=view&userId=player") && Asked(p, "/addLogs/?objectType=gameAd&detail=ad1&type=view&userId=player"));
		Assert.True(Logged(p, "[GooglePlus] setupUrl " + url + "/ad1.png"));
		string show = p.Do("show");
		Assert.Contains("Ad0/Title: Space Blaster", show);
		Assert.Contains("Ad1/Title: Ocean Run", show);

		p.Do("press RoosterAdManager.PingServer", "press RoosterAdManager.ShowGooglePlus", "tap Ad1");
		Assert.True(Logged(p, "OpenURL https://play.example/ocean-run") && Logged(p, "[GooglePlus] showGooglePlus com.example.towerdefense.td2"));
		Until(p, () => Asked(p, "/addLogs/?objectType=gameAd&detail=ad2&type=click&userId=player"));
		// After PingServer the active-game request has still been made only once.
		Assert.Single(p.Host.Ads.Requests, r => r.StartsWith("/getActiveGame/"));
	}

	[Fact]
	public void PutCallsSendTheirFields()
	{
		using var p = new Play();
		p.ToWorld();
		p.Do("press RoosterAdManager.PutViewExitGame", "press RoosterAdManager.PutClickInExitGame", "press RoosterAdManager.PutViewMoreGame");
		UnityEngine.Object.FindObjectOfType<RoosterAdManager>().PutClickInMoreGame("ad2");
		// Each entry is the query between objectType= and &userId=, so "exitGame&type=view" must
		// appear as "/addLogs/?objectType=exitGame&type=view&userId=player".
		var sent = new[] { "exitGame&type=view", "clickInExitGame&type=click", "moregame&type=view", "clickAdInMoreGame&detail=ad2&type=click" };
		Until(p, () => sent.All(s => Asked(p, "/addLogs/?objectType=" + s + "&userId=player")));
	}
}
