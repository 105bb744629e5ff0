/*
 * Drives whole matches through a Play host with typed commands (drag, tap, press, touch, key,
 * wait) and checks the shown screen, the log, live objects and saved prefs. Game puts the host
 * into a level and mode and fails at once if an error line was logged; Coins, Deg, Alive, End and
 * Int read the state the tests compare. Every test shares static singletons, PlayerPrefs and
 * Time.timeScale, so they run one at a time under the assembly's collection setting. Positions in
 * drag commands are world units, while touch commands take screen pixels.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Commands;

// In a match (circle tool, air strike, pause menu, victory, defeat, camera, scenery, aim test), driven from the host's start.
public class MatchTests
{
	/// <summary>
	/// Past level 1 it marks the first run as done, opens every level up to the one asked for and
	/// equips only TowerMachine. Level 1 keeps the first-run defaults. The log of ToGame plus 0.1 s
	/// of play must hold no "error:" text, so a broken scene load fails here rather than in a later
	/// assertion.
	/// </summary>
	static Play Game(int level = 1, string mode = "Casule")
	{
		var p = new Play();
		if (level > 1) { PlayerPrefs.SetInt("first", 1); PlayerPrefs.SetInt("max_level", level - 1); PlayerPrefs.SetString("tower_selection", "TowerMachine"); }
		Assert.DoesNotContain("error:", p.ToGame(level, mode) + p.Do("wait 0.1"));
		return p;
	}

	/// <summary>
	/// L returns null for a label that is not shown, and int.Parse then throws, so a missing coin
	/// label fails the test.
	/// </summary>
	static int Coins(string show) { return int.Parse(L(show, "TxtCoin")); }

	/// <summary>
	/// Maps any angle into [-180, 180): 350 gives (350 + 540) % 360 - 180 = -10, and -50 stays -50.
	/// The +540 keeps the sum positive for inputs above -540, since C#'s % keeps the sign of a
	/// negative operand.
	/// </summary>
	static float Deg(float a) { return (a % 360 + 540) % 360 - 180; }

	/// <summary>
	/// Unity's tag lookup returns only active objects, so dead enemies that are pooled and inactive
	/// are not counted.
	/// </summary>
	static int Alive() { return GameObject.FindGameObjectsWithTag("Enemy").Length; }

	[Fact]
	public void UpgradeAndSellPlacedTower()
	{
		using var p = Game();
		// Placing the tower takes 100 of the starting 250 coins, and the tap opens the circle tool
		// on the tower, scaled to its 1.5 range.
		var s = Show(p, "drag ItemTowerMachine(Clone) -0.5 -0.7", "tap TowerMachine(Clone)");
		var tower = Find<TowerMachine>();
		var tool = Find<CircleTool>().transform;
		Assert.Equal(150, Coins(s));
		Assert.Equal(tower.transform.position, tool.position);
		Assert.Equal(1.5f, tool.localScale.x, 3);
		Assert.Equal("60$", L(s, "TxtCoinSell"));
		Assert.Equal("62$", L(s, "TxtCoinUpgrade"));
		// The first upgrade costs 62 (150 to 88), raises attack 10 to 11 and range 1.5 to 1.6,
		// updates the tracker's range too, and parks the tool at (20, 20) out of view.
		s = Show(p, "tap BtnUpgrade");
		Assert.Equal(88, Coins(s));
		Assert.Equal((11f, 1.6f), (tower.attackPool, tower.rangePool));
		Assert.Equal(1.6f, tower.GetComponent<PathologicalGames.TargetTracker>().range.x);
		Assert.Equal(new Vector3(20, 20, 0), tool.position);
		// 1000 extra coins make 1088, enough for the last two upgrades, which cost 124 in all.
		GameManager.Instance.UpdateCostGame(1000);
		Do(p, "tap TowerMachine(Clone)");
		Assert.Equal(1.6f, tool.localScale.x, 3);
		s = Show(p, "tap BtnUpgrade", "tap TowerMachine(Clone)", "tap BtnUpgrade", "tap TowerMachine(Clone)");
		Assert.Equal(1088 - 124, Coins(s));
		Assert.Equal(16f, tower.attackPool);
		Assert.Equal("MAX", L(s, "TxtCoinUpgrade"));
		Assert.Equal("150$", L(s, "TxtCoinSell"));
		// At MAX a further press charges nothing and the balance stays 964.
		Assert.Equal(964, Coins(Show(p, "tap BtnUpgrade")));
		s = Show(p, "tap TowerMachine(Clone)", "tap BtnSell");
		// Selling refunds the shown 150, making 1114. The "tap:" line then lists no tower, so the
		// object is gone and not just hidden.
		Assert.Equal(1114, Coins(s));
		Assert.DoesNotContain("TowerMachine(Clone)", s.Split('\n').First(l => l.StartsWith("tap:")).Substring(5).Split(", "));
		// A rebuilt tower costs 100 again (1014) and starts fresh: attack 10 and a 60$ sell price.
		s = Show(p, "drag ItemTowerMachine(Clone) -0.5 -0.7", "tap TowerMachine(Clone)");
		Assert.Equal(1014, Coins(s));
		Assert.Equal(10f, Find<TowerMachine>().attackPool);
		Assert.Equal("60$", L(s, "TxtCoinSell"));
	}

	[Fact]
	public void CircleToolRules()
	{
		// Checks the tool's open and close taps and how the upgrade button follows the balance.
		// Coins start at 150, drop to 50 (below the 62 price), rise to 70, then fall back to 50
		// before the press.
		using var p = Game();
		Do(p, "drag ItemTowerMachine(Clone) -0.5 -0.7");
		var tool = Find<CircleTool>();
		var sprite = tool.btnUpgrade.GetComponent<tk2dSprite>();
		// A second tap closes the tool; a tap on the map closes it too.
		Do(p, "tap TowerMachine(Clone)", "tap TowerMachine(Clone)");
		Assert.Equal(new Vector3(20, 20, 0), tool.transform.position);
		Do(p, "tap TowerMachine(Clone)", "tap map_1");
		Assert.Equal(new Vector3(20, 20, 0), tool.transform.position);
		// Short of the price: greyed out, a press only closes; coins coming in light it again.
		GameManager.Instance.UpdateCostGame(-100);
		Do(p, "tap TowerMachine(Clone)");
		Assert.Equal("icon_upgrade_disable", sprite.CurrentSprite.name);
		// The sprite changes on UpdateCostGame alone, with no tap or frame in between.
		GameManager.Instance.UpdateCostGame(20);
		Assert.Equal("icon_upgrade", sprite.CurrentSprite.name);
		GameManager.Instance.UpdateCostGame(-20);
		Assert.Equal(50, Coins(Show(p, "tap BtnUpgrade")));
		Assert.Equal(0, Find<TowerMachine>().numberUpgrade);
	}

	[Fact]
	public void AirStrikeKillsEveryEnemy()
	{
		// The bar fills at 380: ClipRect.x is 1 - 370/380 after 370. A tap before it is full
		// launches nothing. The loop waits up to 100 × 0.1 s for the first kill.
		using var p = Game();
		var bomb = Find<AtomicBomb>();
		var plane = bomb.airAtomic.gameObject;
		Do(p, "drag ItemTowerMachine(Clone) -0.5 -0.7", "wait 5");
		bomb.UpdateAtomic(370);
		Assert.Equal(370 / 380f, 1 - bomb.atomicBar.ClipRect.x, 3);
		Do(p, "tap AtomicBomb");
		Assert.False(plane.activeSelf);
		// The tower's first kill (10 coins) fills the bar.
		string s = "";
		for (int i = 0; i < 100 && L(s, "TxtFire") == null; i++) s = Show(p, "wait 0.1");
		Assert.Equal("FIRE!", L(s, "TxtFire"));
		Assert.Equal(0f, bomb.atomicBar.ClipRect.x);
		Assert.Equal("10", L(s, "TxtPoint"));
		Do(p, "wait 2", "tap AtomicBomb");
		Assert.True(plane.activeSelf);
		Assert.Null(L(Show(p), "TxtFire"));
		Assert.Equal(1f, bomb.atomicBar.ClipRect.x);
		// Every enemy on the field dies, paying its points, as the plane reaches waypoint 1 (0, 0).
		int alive = 0, pts = 0;
		while (Alive() > 0 && plane.transform.position.x < 1) { (alive, pts) = (Alive(), GameManager.Instance.totalPoint); Do(p, "wait 0.02"); }
		Assert.True(alive > 1);
		Assert.InRange(plane.transform.position.x, 0, 0.1f);
		Assert.Equal(pts + 10 * alive, int.Parse(L(Show(p), "TxtPoint")));
		Do(p, "wait 4");
		Assert.False(plane.activeSelf);
		// After a strike, 380 more fills only half the bar and a second 380 fills it.
		bomb.UpdateAtomic(380);
		Assert.Equal(0.5f, bomb.atomicBar.ClipRect.x, 3);
		bomb.UpdateAtomic(380);
		Assert.Equal(0f, bomb.atomicBar.ClipRect.x);
	}

	[Fact]
	public void PauseSpeedAndMenu()
	{
		// Checks the opening countdown, the pause and speed buttons, and every path through the
		// in-match menu down to restart and quit. admobInRestartGame is set first, so the first
		// restart shows an interstitial.
		using var p = Game();
		var ui = Find<UIMainGameManager>();
		GameContext.Instance.crossAdConfig = new CrossAdsConfig { admobInRestartGame = true };
		Assert.Equal("4", L(Show(p, "wait 1"), "TxtTimerStart"));
		Assert.Equal("4", L(Show(p, "tap BtnPause", "wait 2"), "TxtTimerStart"));
		Assert.Equal("hud_play", ui.buttonPause.GetComponent<tk2dSprite>().CurrentSprite.name);
		// Speed chosen while paused comes with the resume.
		Do(p, "tap BtnSpeed");
		Assert.Equal(0f, Time.timeScale);
		// At speed 2, 0.96 s is about 1.9 s of game time, which takes the count from 4 to 2.
		Assert.Equal("2", L(Show(p, "tap BtnPause", "wait 0.96"), "TxtTimerStart"));
		Assert.Equal(2f, Time.timeScale);
		// The settings button opens the menu and freezes the match; resume closes it at the chosen speed.
		var s = Show(p, "tap BtnSettings", "wait 0.4");
		Assert.Contains("press SettingControlManager: OnClickResume OnClickRestart OnClickOptions OnClickExit", s);
		Assert.True(ui.UIRoot.activeSelf && GameContext.Instance.isPauseGame);
		Assert.Equal(0f, Time.timeScale);
		s = Show(p, "press SettingControlManager.OnClickResume", "wait 0.5");
		Assert.DoesNotContain("SettingControlManager", s);
		Assert.False(ui.UIRoot.activeSelf || GameContext.Instance.isPauseGame);
		Assert.Equal(2f, Time.timeScale);
		// Over the pause button the menu closes too, and the match stays frozen until it is pressed again.
		Do(p, "tap BtnPause", "tap BtnSettings", "wait 0.4", "press SettingControlManager.OnClickResume", "wait 0.5");
		Assert.Equal((false, 0f), (ui.UIRoot.activeSelf, Time.timeScale));
		Do(p, "tap BtnPause");
		// The back key opens it too; options shows the settings popup over it.
		s = Show(p, "key escape", "wait 0.4", "press SettingControlManager.OnClickOptions", "wait 0.4");
		Assert.Contains("press PopupSettings:", s);
		s = Show(p, "press PopupSettings.OnClickExit", "wait 0.4", "press SettingControlManager.OnClickRestart", "wait 0.4");
		Assert.Contains("[Admob] ShowInterstitial", s);
		Assert.Equal("Restart Misson", L(s, "TxtTitle"));
		Assert.Contains("[Admob] RequestInterstitial", Do(p, "press PopupConfirm.OnClickNo", "wait 0.4"));
		s = Show(p, "press SettingControlManager.OnClickRestart", "wait 0.4", "press PopupConfirm.OnClickYes", "wait 0.1");
		// Restart reloads GameScene at countdown 5, 250 coins and speed 1. The old
		// UIMainGameManager is destroyed, which Unity's overloaded bool reports as false.
		Assert.Equal(("GameScene", "5", "250", 1f), (Engine.LoadedScene, L(s, "TxtTimerStart"), L(s, "TxtCoin"), Time.timeScale));
		Assert.False(ui);
		GameContext.Instance.crossAdConfig.admobInRestartGame = false;
		// With the flag cleared, the same restart prompt no longer shows an interstitial.
		s = Show(p, "key escape", "wait 0.4", "press SettingControlManager.OnClickRestart", "wait 0.4");
		Assert.DoesNotContain("ShowInterstitial", s);
		s = Show(p, "press PopupConfirm.OnClickNo", "wait 0.4", "press SettingControlManager.OnClickExit", "wait 0.4");
		Assert.Equal("Quit Misson", L(s, "TxtTitle"));
		Do(p, "press PopupConfirm.OnClickYes", "wait 0.1");
		Assert.Equal(("WorldScene", 1f), (Engine.LoadedScene, Time.timeScale));
	}

	// Waits until the match ends in the popup T, up to two minutes of game time.
	static string End<T>(Play p) where T : UnityEngine.Object
	{
		// 120 one-second waits, up to two minutes of game time. Returns the screen once the popup
		// exists.
		for (int i = 0; i < 120 && Find<T>() == null; i++) Do(p, "wait 1");
		Assert.NotNull(Find<T>());
		return Show(p);
	}

	static int Int(string key) { return PlayerPrefs.GetInt(key); }

	[Fact]
	public void VictoryPaysAndUnlocks()
	{
		// A win on Tough. The extra 3 points make the score end in 3 modulo 20, so the reward
		// (score + 19) / 20 is a rounded-up division: 43 points would pay 3 coins. The test also
		// checks the saved stars, unlocked level, achievements and total score.
		using var p = Game(1, "Tough");
		int coin = Int("coin");
		Do(p, "drag ItemTowerMachine(Clone) -0.5 -0.7", "wait 1");
		GameManager.Instance.UpdatePoint(3);
		string s = End<PopupVictory>(p);
		int score = GameManager.Instance.totalPoint, won = (score + 19) / 20;
		Assert.Equal(3, score % 20);
		Assert.Equal(("Score : " + score, won.ToString()), (L(s, "TxtScore"), L(s, "[PopupVictory]/TxtCoin")));
		Assert.Equal(new[] { coin + won, 2, 1, 1, 1, score }, new[] { Int("coin"), Int("level1_star"), Int("max_level"), Int("achie_win_level_medium"), Int("achie_get_victory"), (int)PlayerPrefs.GetFloat("total_score") });
		Assert.Contains("[PlayGames] PutLevel 1", p.Host.Log);
		Assert.Contains("[PlayGames] PutScoreGame " + score, p.Host.Log);
		s = Show(p, "wait 5", "press PopupVictory.OnClickFinish", "wait 0.1");
		Assert.DoesNotContain("showGooglePlus", s);
		Assert.Equal("WorldScene", Engine.LoadedScene);
		Assert.Contains("Level2", s);
	}

	[Fact]
	public void VictoryGooglePlusEveryFiveLevels()
	{
		// The prompt appears only when the config asks for it and the level is a multiple of five.
		// Level 5 shows it, level 10 does not because it is not asked, and level 14 does not
		// although it is asked. Winning() ends each match directly.
		foreach (var (level, asks, shown) in new[] { (5, true, true), (10, false, false), (14, true, false) })
		{
			using var p = Game(level);
			GameContext.Instance.crossAdConfig = new CrossAdsConfig { googlePlus = asks };
			GameManager.Instance.Winning();
			Assert.Equal(shown, Do(p, "wait 5", "press PopupVictory.OnClickFinish", "wait 0.1").Contains("[GooglePlus] showGooglePlus"));
			Assert.Equal("WorldScene", Engine.LoadedScene);
		}
	}

	[Fact]
	public void DefeatPaysAndSavesScore()
	{
		// A loss on Heroic with 151 points pays 4 coins, counts a defeat, adds to the total score
		// and leaves max_level at 0.
		using var p = Game(1, "Heroic");
		int coin = Int("coin");
		GameManager.Instance.UpdatePoint(151);
		string s = End<PopupLose>(p);
		Assert.Equal(("Score : 151", "4"), (L(s, "TxtScore"), L(s, "[PopupDefeat]/TxtCoin")));
		Assert.Equal(new[] { coin + 4, 1, 151, 0 }, new[] { Int("coin"), Int("achie_get_defeat"), (int)PlayerPrefs.GetFloat("total_score"), Int("max_level") });
		Assert.Contains("[PlayGames] PutScoreGame 151", p.Host.Log);
		Do(p, "wait 5", "press PopupLose.OnClickFinish", "wait 0.1");
		Assert.Equal("WorldScene", Engine.LoadedScene);
	}

	[Fact]
	public void CameraPinchAndPan()
	{
		// The screen is 960 by 640 pixels and the full view is orthographic size 3.2. A pinch from
		// 100 to 150 pixels apart divides the size by 1.5.
		using var p = Game();
		var cam = GameManager.Instance.cameraGame;
		Func<float> size = () => cam.CameraSettings.orthographicSize;
		// Not zoomed in, one finger does not pan.
		Do(p, "touch 480 320", "touch 180 120", "wait 0.02");
		Assert.Equal((3.2f, Vector3.zero), (size(), (Vector3)(Vector2)cam.transform.position));
		Do(p, "touch 430 320 530 320", "touch 405 320 555 320", "wait 0.02");
		Assert.Equal(3.2f / 1.5f, size(), 3);
		// Zoomed in, one finger pans; the view stays inside the map (9.6 by 6.4).
		Do(p, "touch 480 320", "touch 180 120", "wait 0.02");
		// Panning is clamped so that the view's half width (1.5 × size, from the 3:2 screen) and
		// half height (size) stay inside the map's 4.8 by 3.2 half extents.
		Assert.Equal(4.8f - 1.5f * size(), cam.transform.position.x, 3);
		Assert.Equal(3.2f - size(), cam.transform.position.y, 3);
		Do(p, "touch 0 0", "touch 960 640", "wait 0.02");
		Assert.Equal(-(4.8f - 1.5f * size()), cam.transform.position.x, 3);
		// Zoom stops at 2 and at 3.2, where the view goes back to the middle.
		Do(p, "touch 430 320 530 320", "touch 280 320 680 320", "wait 0.02");
		Assert.Equal(2f, size());
		Do(p, "touch 280 320 680 320", "touch 470 320 490 320", "wait 0.02");
		Assert.Equal((3.2f, new Vector3(0, 0, -10)), (size(), cam.transform.position));
	}

	[Fact]
	public void SceneryMoves()
	{
		// Watches the scenery for 2000 frames of 0.02 s (40 s). It records the windmill's turn
		// after 0.5 s, the butterfly's scale range, the boat's tilt range, the bird's round trip,
		// and when the leaf hides and comes back.
		using var p = Game();
		Func<string, Transform> at = n => GameObject.Find(n).transform;
		Transform bird = at("Bird"), fly = at("ButterFly"), boat = at("Boat"), leaf = at("Leaf"), mill = at("Windmill");
		Vector3 bird0 = bird.localPosition, leaf0 = leaf.position;
		var shown = leaf.GetComponent<Renderer>();
		float mill0 = mill.localEulerAngles.z, minY = 1, maxY = 0, minZ = 9, maxZ = -9, hid = 0, back = 0;
		for (int i = 1; i <= 2000; i++)
		{
			Do(p, "wait 0.02");
			// -50 degrees in 25 frames means the windmill turns 100 degrees a second one way.
			if (i == 25) Assert.Equal(-50f, Deg(mill.localEulerAngles.z - mill0), 0);
			(minY, maxY) = (Math.Min(minY, fly.localScale.y), Math.Max(maxY, fly.localScale.y));
			float z = Deg(boat.localEulerAngles.z);
			(minZ, maxZ) = (Math.Min(minZ, z), Math.Max(maxZ, z));
			if (i == 1000) Assert.True(Vector3.Distance(bird0, bird.localPosition) > 0.5f);
			if (i == 2000) Assert.Equal(0f, Vector3.Distance(bird0, bird.localPosition), 2);
			// The leaf must be hidden back at its start point. 25 frames after it reappears, it
			// must have drifted 0.15 to 1 away.
			if (hid == 0 && !shown.enabled) { hid = i; Assert.InRange(Vector3.Distance(leaf0, leaf.position), 0, 0.1f); }
			if (hid > 0 && back == 0 && shown.enabled) back = i;
			if (back > 0 && i == back + 25) Assert.InRange(Vector3.Distance(leaf0, leaf.position), 0.15f, 1);
		}
		Assert.Equal((0.2f, 1f), ((float)Math.Round(minY, 2), (float)Math.Round(maxY, 2)));
		Assert.Equal((0f, 4f), ((float)Math.Round(minZ, 1), (float)Math.Round(maxZ, 1)));
		// The leaf drifts 15 to 19 s, waits hidden at its start 5 to 9 s, then drifts again.
		Assert.InRange(hid * 0.02f, 15f, 19.1f);
		Assert.InRange((back - hid) * 0.02f, 5f, 9.1f);
	}

	[Fact]
	public void TowerTestAimsGunAndFrame()
	{
		// Builds a TowerTest by hand: an animator with a 36-frame "aim" clip, a gun child and a
		// target. The frame follows the gun angle as 36 - z / 10, so 270 gives 9 and 90 gives 27.
		using var p = new Play();
		var anim = new GameObject("Aim").AddComponent<tk2dSpriteAnimator>();
		anim.AddClip("aim", 36);
		var gun = new GameObject("gun").transform;
		gun.parent = anim.transform;
		var target = new GameObject("target").transform;
		var t = anim.gameObject.AddComponent<TowerTest>();
		(t.gun, t.target) = (gun, target);
		// Target to the right: the gun turns to 270 degrees, frame 36 - 27; to the left: 90 degrees, frame 27.
		foreach (var (x, z, frame) in new[] { (3f, 270f, 9), (-3f, 90f, 27) })
		{
			target.position = new Vector3(x, 0, 0);
			Do(p, "wait 0.02");
			// After one frame the gun has not yet reached the angle, so it turns over time rather
			// than snapping. 0.2 s is enough to reach it.
			Assert.NotEqual(z, gun.eulerAngles.z, 0);
			Do(p, "wait 0.2");
			Assert.Equal((z, frame), ((float)Math.Round(gun.eulerAngles.z), anim.CurrentFrame));
		}
	}
}
