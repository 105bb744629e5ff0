/*
 * Walks the menu scenes (loading, world map, level and mode panel, tower selection and upgrade,
 * shop, settings, achievements, tower info) by typing commands into a Play host. The checks read
 * the shown screen, the log lines, live components and the PlayerPrefs or GameSharedPref values
 * each action writes. S, Up, Prefs, Int, Stars and Saved wrap the reads the tests repeat. Up
 * leaves the host in the upgrade scene for level 1 on Casual, the starting point for most
 * selection tests. Prefs persist across scenes, and the last test shows they persist across a host
 * restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rooster;
using UnityEngine;
using Xunit;
using static Commands;

// The menus, driven from the host's start by the player's typed commands.
public class MenuTests
{
	// Runs the commands, lets a frame pass (a loaded scene starts), then shows the screen after their log lines.
	static string S(Play p, params string[] c) { return Do(p, c.Concat(new[] { "wait 0.04", "show" }).ToArray()); }

	/// <summary>
	/// The 3 s wait lets the loading scene reach the world map. Tapping Level1 and choosing Casual
	/// opens the upgrade and selection scene.
	/// </summary>
	static string Up(Play p) { return Do(p, "wait 3", "tap Level1", "press PanelGameMode.OnClickCasule", "wait 0.1"); }

	static string Prefs(string key) { return PlayerPrefs.GetString(key); }

	/// <summary>
	/// The -1 default tells an unset key apart from a stored 0.
	/// </summary>
	static int Int(string key) { return PlayerPrefs.GetInt(key, -1); }

	/// <summary>
	/// Counts only the active children of the item's "star" node, so a level with 2 stars shows 2
	/// of them.
	/// </summary>
	static int Stars(UILevelItem item) { return item.transform.Find("star").Cast<Transform>().Count(s => s.gameObject.activeSelf); }

	/// <summary>
	/// Single throws if the saved data holds no entry for the tower, or more than one.
	/// </summary>
	static TowerPref Saved(string tower) { return GameSharedPref.GetTowerData().tower_power.Single(t => t.name == tower); }

	[Fact]
	public void LoadingDotsThenWorldMap()
	{
		using var p = new Play();
		// Keeps a label only when it differs from the last one, so the list holds the cycle of
		// dots, which wraps back to "Loading".
		var seen = new List<string> { L(Do(p, "show"), "TxtLoading") };
		for (int i = 0; i < 12; i++)
		{
			string t = L(Do(p, "wait 0.1", "show"), "TxtLoading");
			if (t != seen.Last()) seen.Add(t);
		}
		Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading...", "Loading" }, seen.Take(5));
		// About 2 s in, the loading scene is still up. 0.4 s later the world map is shown.
		Assert.Contains("scene: LoadingScene\n", Do(p, "wait 0.8", "show"));
		Assert.Contains("scene: WorldScene\n", Do(p, "wait 0.4", "show"));
	}

	[Fact]
	public void WorldMapFirstRunDefaults()
	{
		using var p = new Play();
		string log = p.ToWorld(), show = S(p);
		Assert.Contains("Audio SoundManager: play home_music (loop)", log);
		Assert.Equal("1", L(show, "TxtNumberLevel"));
		Assert.DoesNotContain("Level2", show);
		Assert.Null(L(show, "TxtNotification"));
		Assert.Equal("level_item_play", Find<UIMapManager>().levelItems[0].GetComponent<UISprite>().spriteName);
		// First-run values: 500 coins, music and sound on, grid setting 1, vibration off. Only
		// TowerMachine is bought and equipped.
		Assert.Equal(new[] { 500, 1, 1, 1, 0 }, new[] { "coin", "music_on", "sound_on", "setting_grid", "setting_vibrate" }.Select(Int));
		Assert.Equal("TowerMachine", Prefs("tower_buy"));
		Assert.Equal("TowerMachine", Prefs("tower_selection"));
	}

	[Fact]
	public void WorldMapShowsProgressStarsAndBadge()
	{
		using var p = new Play();
		PlayerPrefs.SetInt("first", 1);
		PlayerPrefs.SetInt("max_level", 2);
		PlayerPrefs.SetInt("level1_star", 3);
		PlayerPrefs.SetInt("level2_star", 1);
		PlayerPrefs.SetInt("achie_buy_towers", 3);
		PlayerPrefs.SetInt("achie_objects", 100);
		PlayerPrefs.SetInt("achie_get_defeat", 5);
		PlayerPrefs.SetInt("achie_passed_get_defeat_1", 1);
		// Towers saved by an older config: one since dropped, and as many entries as now, the Ice Tower missing.
		GameSharedPref.SaveTower(LevelLoader.ExportDataString(new TowerData { tower_power = Prefabs.Towers.Select(t => new TowerPref { name = t.towerAnim == "TowerIce" ? "TowerOld" : t.towerAnim }).ToArray() }));
		string show = p.ToWorld() + S(p);
		Assert.Equal((120f, 0), (Saved("TowerIce").cost, Saved("TowerOld").number_upgrade));
		// With these achievement counters the badge reads 2. max_level 2 opens levels 1 to 3, and
		// the third is the one to play.
		Assert.Equal("2", L(show, "TxtNotification"));
		Assert.Contains("tap: Level1, Level2, Level3, MapBound", show);
		var items = Find<UIMapManager>().levelItems;
		Assert.Equal(new[] { "level_item_clear", "level_item_clear", "level_item_play" }, items.Take(3).Select(i => i.GetComponent<UISprite>().spriteName));
		Assert.Equal(new[] { 3, 1, 0 }, items.Take(3).Select(Stars));
		Assert.Equal(new[] { "1", "2", "3" }, items.Take(3).Select(i => i.transform.Find("TxtNumberLevel").GetComponent<UILabel>().text));
		// total_star is summed from the per-level stars: 3 + 1 = 4.
		Assert.Equal(4, Int("total_star"));
		Assert.Contains("[PlayGames] PutStar", show);
	}

	[Fact]
	public void LevelAndDifficultyOpenUpgradeScene()
	{
		using var p = new Play();
		PlayerPrefs.SetInt("max_level", 1);
		p.ToWorld();
		var grid = Find<PanelGameMode>().gridGameMode.transform;
		// Tapping a level sets it as current and slides the mode panel up to y -280. Tapping the
		// map's bound hides it again at -500.
		Do(p, "tap Level2", "wait 0.6");
		Assert.Equal(2, GameSharedPref.GetCurrentLevel());
		Assert.Equal(-280f, grid.localPosition.y, 1);
		Do(p, "tap MapBound", "wait 0.6");
		Assert.Equal(-500f, grid.localPosition.y, 1);
		// Each difficulty button maps to mode 1, 2 or 3 and opens UpgradeScene for the tapped
		// level. Escape goes back so the next mode can be tried.
		foreach (var (mode, n) in new[] { ("Casule", 1), ("Tough", 2), ("Heroic", 3) })
		{
			Assert.Contains("scene: UpgradeScene\n", S(p, "tap Level1", "press PanelGameMode.OnClick" + mode));
			Assert.Equal(n, GameSharedPref.GetCurrentMode());
			Assert.Equal(1, GameSharedPref.GetCurrentLevel());
			Do(p, "key escape", "wait 0.2");
		}
	}

	[Fact]
	public void BuyTowerEquipsItOrOpensShopWhenShort()
	{
		using var p = new Play();
		string show = Up(p) + S(p);
		// The ten tower rows are read by their index prefix, and their prices must be in ascending
		// order.
		var costs = Enumerable.Range(0, 10).Select(i => int.Parse(L(show, i + "tower/TxtCost").TrimEnd('$'))).ToList();
		Assert.Equal(costs.OrderBy(c => c), costs);
		var rows = SelectionManager.Instance.towerSelectList;
		Assert.Equal(new[] { "TowerMachine", "TowerIce_disabled" }, rows.Take(2).Select(r => r.icon.spriteName));
		Assert.Equal("Ice Tower", L(show, "1tower/TxtName"));
		// Buying the Ice row takes 400 (500 to 100). It also equips the tower, with 120$ as its
		// in-match cost, and hides the row's buy button.
		show = S(p, "press TowerSelectionItem.OnButtonBuyClick 1tower");
		Assert.Equal("100$", L(show, "TxtMoney"));
		Assert.Equal("120$", L(show, "TowerIce/TxtCost"));
		Assert.Equal("TowerIce", rows[1].icon.spriteName);
		Assert.False(rows[1].buttonBuy.activeSelf);
		Assert.Equal("TowerMachine;TowerIce", Prefs("tower_buy"));
		Assert.Equal("TowerMachine;TowerIce", Prefs("tower_selection"));
		// The next row costs more than the 100 left, so the press opens the shop. Neither coins
		// nor the bought list change.
		Assert.Contains("scene: ShopScene\n", S(p, "press TowerSelectionItem.OnButtonBuyClick 2tower"));
		Assert.Equal(100, GameSharedPref.GetCoin());
		Assert.Equal("TowerMachine;TowerIce", Prefs("tower_buy"));
	}

	/// <summary>
	/// Seven bought towers, enough to try filling all five equip slots.
	/// </summary>
	const string Owned = "TowerMachine;TowerIce;TowerFlame;TowerRocket;TowerToxic;TowerReaper;TowerMissble";

	[Fact]
	public void EquipUnequipAndSkipTutorial()
	{
		using var p = new Play();
		PlayerPrefs.SetString("tower_buy", Owned);
		// Clicking a bought tower's icon equips it. Tapping it in the bar unequips it, which
		// clears its price label, the saved selection entry and the row's highlight.
		string show = Up(p) + S(p, "press TowerSelectionItem.OnIconClick 1tower");
		Assert.Equal("120$", L(show, "TowerIce/TxtCost"));
		Assert.Equal("TowerMachine;TowerIce", Prefs("tower_selection"));
		show = S(p, "tap TowerIce", "wait 0.5");
		Assert.Null(L(show, "TowerIce/TxtCost"));
		Assert.Equal("TowerMachine", Prefs("tower_selection"));
		Assert.False(SelectionManager.Instance.towerSelectList[1].lightSelect.gameObject.activeSelf);
		Assert.NotNull(L(show, "TxtTutorial"));
		// Once skipped, the tutorial stays hidden when the scene opens again.
		Assert.Null(L(S(p, "press SelectionManager.OnClickSkipTutorial"), "TxtTutorial"));
		Assert.Null(L(S(p, "key escape", "wait 0.2", "tap Level1", "press PanelGameMode.OnClickCasule"), "TxtTutorial"));
	}

	[Fact]
	public void EquipRulesWarningsAndLastTower()
	{
		using var p = new Play();
		PlayerPrefs.SetString("tower_buy", Owned);
		Up(p);
		// Clicking an equipped tower's icon only warns; the selection is unchanged after the popup
		// closes.
		Assert.Equal("That Weapon is equipped already.", L(S(p, "press TowerSelectionItem.OnIconClick 0tower"), "TxtMessage"));
		Do(p, "press PopupConfirm.OnClickYes", "wait 0.4");
		Assert.Equal("TowerMachine", Prefs("tower_selection"));
		// Tapping the last equipped tower does not unequip it, so at least one stays equipped.
		Do(p, "tap TowerMachine", "wait 0.5");
		Assert.Equal("TowerMachine", Prefs("tower_selection"));
		Assert.True(SelectionManager.Instance.selectionItemList[0].HasPut);
		// Row 9 is not in the bought list, so its icon click equips nothing.
		Do(p, "press TowerSelectionItem.OnIconClick 9tower");
		Assert.Equal("TowerMachine", Prefs("tower_selection"));
		// Rows 1 to 4 fill the slots to five. The sixth click warns and leaves the five in place.
		for (int i = 1; i <= 4; i++) Do(p, "press TowerSelectionItem.OnIconClick " + i + "tower");
		Assert.Equal("You're full unequip some towers.", L(S(p, "press TowerSelectionItem.OnIconClick 5tower"), "TxtMessage"));
		Do(p, "press PopupConfirm.OnClickYes", "wait 0.4");
		string five = "TowerMachine;TowerIce;TowerFlame;TowerRocket;TowerToxic";
		Assert.Equal(five, Prefs("tower_selection"));
		// Bought with every slot full: bought, not equipped, no warning.
		PlayerPrefs.SetInt("coin", 2000);
		// Tesla costs 1500 (2000 to 500). With the slots full it is added to the bought list
		// without being equipped, and no warning is shown.
		string show = S(p, "press TowerSelectionItem.OnButtonBuyClick 9tower");
		Assert.EndsWith("TowerTesla", Prefs("tower_buy"));
		Assert.Equal(five, Prefs("tower_selection"));
		Assert.Null(L(show, "TxtMessage"));
		Assert.Equal("500$", L(show, "TxtMoney"));
		// The saved slots come back when the scene opens again.
		show = S(p, "key escape", "wait 0.2", "tap Level1", "press PanelGameMode.OnClickCasule");
		Assert.Equal(5, SelectionManager.Instance.selectionItemList.Count(s => s.HasPut));
		Assert.Equal("150$", L(show, "TowerFlame/TxtCost"));
	}

	[Fact]
	public void PermanentUpgradesThreeAtMost()
	{
		using var p = new Play();
		PlayerPrefs.SetString("tower_buy", "TowerMachine;TowerIce");
		p.ToWorld();
		PlayerPrefs.SetInt("coin", 2000);
		string show = S(p, "tap Level1", "press PanelGameMode.OnClickCasule");
		Assert.Equal("Machine Gun", L(show, "LbTowerName"));
		Assert.Equal("300 Coin", L(show, "LbCost"));
		// Once the tower bar and slot names are stripped from the tap list, exactly two upgrade
		// entries remain, one for each bought tower: 00000 and 00400.
		Assert.Contains("tap: 00000, 00400", show.Replace("TowerMachine, Slot2, Slot3, Slot4, Slot5, ", ""));
		// Upgrades cost 300, then 600, then 900 (2000 to 1700 to 200). Each lights one more star,
		// and the first takes the saved attack from 10 to 10.1.
		show = S(p, "press PanelUpgrade.OnClickUpgrade");
		Assert.Equal("1700$", L(show, "TxtMoney"));
		Assert.Equal("600 Coin", L(show, "LbCost"));
		Assert.Equal((1, 10.1f), (Saved("TowerMachine").number_upgrade, Saved("TowerMachine").attack));
		var stars = PanelUpgrade.Instance.stars;
		Assert.Equal(new[] { true, false, false }, stars.Select(s => s.activeSelf));
		show = S(p, "press PanelUpgrade.OnClickUpgrade", "press PanelUpgrade.OnClickUpgrade");
		Assert.Equal("Max Upgrade Tower", L(show, "LbDescription"));
		Assert.Equal("200$", L(show, "TxtMoney"));
		Assert.All(stars, s => Assert.True(s.activeSelf));
		// After three upgrades a press charges nothing and the count stays 3.
		PlayerPrefs.SetInt("coin", 5000);
		Do(p, "press PanelUpgrade.OnClickUpgrade");
		Assert.Equal((3, 5000), (Saved("TowerMachine").number_upgrade, GameSharedPref.GetCoin()));
		// Another tower's panel; too few coins changes nothing.
		show = S(p, "tap 00400");
		Assert.Equal(("Ice Tower", "Attack +10%, effect time +10%"), (L(show, "LbTowerName"), L(show, "LbDescription")));
		Assert.All(stars, s => Assert.False(s.activeSelf));
		PlayerPrefs.SetInt("coin", 299);
		Do(p, "press PanelUpgrade.OnClickUpgrade");
		Assert.Equal((0, 299), (Saved("TowerIce").number_upgrade, GameSharedPref.GetCoin()));
	}

	[Fact]
	public void MenuNavigationAndBackKey()
	{
		using var p = new Play();
		Up(p);
		// The shop's back button returns to UpgradeScene, not to the world map.
		Assert.Contains("scene: ShopScene\n", S(p, "press MenuManager.OnClickAddMoney"));
		Assert.Contains("scene: UpgradeScene\n", S(p, "press ShopManager.OnClickBackToSelectionScene"));
		Assert.Contains("scene: WorldScene\n", S(p, "press MenuManager.OnClickButtonBackToWorld", "wait 0.2"));
		// Escape from the selection scene goes back to the world map. Play opens GameScene.
		Assert.Contains("scene: WorldScene\n", S(p, "tap Level1", "press PanelGameMode.OnClickCasule", "key escape", "wait 0.2"));
		Assert.Contains("scene: GameScene\n", S(p, "tap Level1", "press PanelGameMode.OnClickCasule", "press MenuManager.OnClickPlayGame"));
	}

	// Commands typed as soon as the map appears act after its first quarter second, so its badge stays with it.
	[Fact]
	public void LeavingTheMapAtOnceKeepsTheNextScenesWhole()
	{
		using var p = new Play();
		PlayerPrefs.SetInt("achie_buy_towers", 3);
		PlayerPrefs.SetInt("achie_objects", 100);
		Up(p);
		// The four commands follow one another with no wait, right after the world map loads. The
		// result must be GameScene with no map manager left in it.
		string s = Show(p, "press MenuManager.OnClickButtonBackToWorld", "tap Level1", "press PanelGameMode.OnClickCasule", "press MenuManager.OnClickPlayGame");
		Assert.Contains("scene: GameScene\n", s);
		Assert.DoesNotContain("UIMapManager", s);
		Assert.Null(Find<UIMapManager>());
		s = Show(p, "key escape", "wait 0.4", "press SettingControlManager.OnClickExit", "wait 0.4", "press PopupConfirm.OnClickYes");
		// Leaving the match through the exit confirm returns to the map, where the badge set by
		// the two counters still reads 2.
		Assert.Equal(("WorldScene", "2"), (Engine.LoadedScene, L(s, "TxtNotification")));
	}

	[Fact]
	public void ShopPurchaseAnsweredUnpaid()
	{
		using var p = new Play();
		Up(p);
		string show = S(p, "press MenuManager.OnClickAddMoney");
		// Pack1 is priced 0.99$ for 1000 coins, and the shop shows the 500 balance.
		Assert.Equal(("0.99$", "1000", "500$"), (L(show, "Pack1/TxtMoney"), L(show, "Pack1/TxtCost"), L(show, "ShopManager/TxtMoney")));
		show = S(p, "tap Pack1");
		// By default the purchase is answered unpaid, which shows a failure popup and leaves the
		// coins at 500.
		Assert.Contains("[Billing] PurchaseProduct coin_pack_1: unpaid", show);
		Assert.Equal(("Failed", "Purchase Failed!"), (L(show, "TxtTitle"), L(show, "TxtMessage")));
		Assert.Equal(500, GameSharedPref.GetCoin());
		// A paid answer adds the pack's coins.
		Do(p, "press PopupConfirm.OnClickYes", "wait 0.4");
		// Only the next purchase is answered paid. Pack2 then adds 2500 (500 to 3000), and the
		// upgrade scene shows the new balance.
		Singleton<InAppManager>.Instance.AnswerNextPurchasePaid();
		show = S(p, "tap Pack2");
		Assert.Equal(("3000$", "You receive 2500 coins"), (L(show, "ShopManager/TxtMoney"), L(show, "TxtMessage")));
		Assert.Contains("scene: UpgradeScene\n", S(p, "press PopupConfirm.OnClickYes", "press ShopManager.OnClickBackToSelectionScene"));
		Assert.Equal("3000$", L(S(p), "TxtMoney"));
	}

	[Fact]
	public void SettingsMusicSoundGridVibration()
	{
		using var p = new Play();
		// The flag is static, so a menu left open by an earlier test would otherwise change what
		// this test sees.
		SettingControlManager.IsShow = false; // static, as on a fresh start, whatever a match before left
		p.ToWorld();
		Do(p, "press UIMapManager.OnClickButtonSetting", "wait 0.4", "press PopupSettings.OnClickMusic");
		Assert.Equal(0, Int("music_on"));
		// With music off, going to tower info and back to the map plays no home music.
		Assert.DoesNotContain("home_music", Do(p, "press UIMapManager.OnClickTowerInfo", "key escape", "wait 0.2"));
		string log = Do(p, "press UIMapManager.OnClickButtonSetting", "wait 0.4", "press PopupSettings.OnClickMusic");
		Assert.Equal(1, Int("music_on"));
		Assert.Contains("Audio SoundManager: play home_music (loop)", log);
		// Turning sound off and choosing the grid's "always" option (value 2) logs one audio line
		// in all.
		log = Do(p, "press PopupSettings.OnClickSound", "press PopupSettings.OnClickAlway");
		Assert.Equal((0, 2), (Int("sound_on"), Int("setting_grid")));
		Assert.Equal(1, log.Split('\n').Count(l => l.StartsWith("Audio")));
		var pop = Find<PopupSettings>();
		Assert.Equal(new[] { "grid_off", "grid_off", "grid_on" }, pop.gridList.Select(g => g.spriteName));
		// Turning vibration on vibrates once. No sound plays because sound is off.
		log = Do(p, "press PopupSettings.OnClickVibrate");
		Assert.Equal(1, Int("setting_vibrate"));
		Assert.Contains("Vibrate", log);
		Assert.DoesNotContain("Audio", log);
		// Sound back on plays the click. Turning vibration off does not vibrate.
		log = Do(p, "press PopupSettings.OnClickSound", "press PopupSettings.OnClickVibrate");
		Assert.Equal((1, 0), (Int("sound_on"), Int("setting_vibrate")));
		Assert.DoesNotContain("Vibrate", log);
		Assert.Contains("Audio SoundManager: play UI_button2", log);
		// Shown again, the widgets follow the saved settings.
		Do(p, "press PopupSettings.OnClickHide", "press PopupSettings.OnClickExit", "wait 0.4");
		Assert.DoesNotContain("press PopupSettings", S(p));
		// Prefs changed while the popup is closed show up when it opens again: grid option 1 and
		// vibration on.
		PlayerPrefs.SetInt("setting_vibrate", 1);
		PlayerPrefs.SetInt("setting_grid", 1);
		Do(p, "press UIMapManager.OnClickButtonSetting");
		Assert.Equal(new[] { "grid_off", "grid_on", "grid_off" }, pop.gridList.Select(g => g.spriteName));
		Assert.Equal("vibrate_on", pop.buttonVibrate.spriteName);
	}

	[Fact]
	public void ResetProgressConfirmedRestoresFirstRun()
	{
		using var p = new Play();
		PlayerPrefs.SetString("tower_buy", Owned);
		PlayerPrefs.SetString("tower_selection", "TowerMachine;TowerIce");
		PlayerPrefs.SetInt("max_level", 3);
		PlayerPrefs.SetInt("level2_star", 2);
		PlayerPrefs.SetInt("achie_buy_towers", 3);
		PlayerPrefs.SetInt("achie_passed_buy_towers_1", 1);
		p.ToWorld();
		PlayerPrefs.SetInt("coin", 9000);
		string show = S(p, "press UIMapManager.OnClickButtonSetting", "press PopupSettings.OnClickResetProgress");
		Assert.Equal("Are you sure reset game?", L(show, "TxtMessage"));
		// Refusing the confirm keeps progress: max_level stays 3.
		Do(p, "press PopupConfirm.OnClickNo", "wait 0.4");
		Assert.Equal(3, Int("max_level"));
		// Accepting resets coins, levels, stars, achievements and towers to the first-run values
		// and reloads the world map.
		show = S(p, "press PopupSettings.OnClickResetProgress", "press PopupConfirm.OnClickYes", "wait 0.5");
		Assert.Contains("scene: WorldScene", show);
		Assert.DoesNotContain("Level2", show);
		Assert.Equal(new[] { 500, 0, 0, 0, 0 }, new[] { "coin", "max_level", "level2_star", "achie_buy_towers", "achie_passed_buy_towers_1" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(("TowerMachine", "TowerMachine"), (Prefs("tower_buy"), Prefs("tower_selection")));
		Assert.Equal("level_item_play", Find<UIMapManager>().levelItems[0].GetComponent<UISprite>().spriteName);
		// Refused during a match.
		PlayerPrefs.SetInt("coin", 777);
		// From a match's options, the reset button opens no confirm and leaves coins at 777.
		Do(p, "tap Level1", "press PanelGameMode.OnClickCasule", "press MenuManager.OnClickPlayGame", "wait 0.1", "tap BtnSettings", "wait 0.4",
			"press SettingControlManager.OnClickOptions", "wait 0.4", "press PopupSettings.OnClickResetProgress", "wait 0.1");
		Assert.Equal(777, GameSharedPref.GetCoin());
		Assert.Null(L(S(p), "TxtMessage"));
	}

	[Fact]
	public void AchievementsProgressAndClaim()
	{
		using var p = new Play();
		PlayerPrefs.SetInt("achie_buy_towers", 3);
		PlayerPrefs.SetInt("achie_objects", 7);
		string show = p.ToWorld() + S(p, "press UIMapManager.OnClickAchievement");
		Assert.Contains("scene: AchievementScene", show);
		// The achievement rows are named by id; "-1" is the tower-buying one at 3 of 3. The
		// counter of 7 appears against both the 100 and the 1000 kill targets, and there are 17
		// rows in all.
		Assert.Equal("Buy 3/3 towers", L(show, "-1/TxtDescription"));
		Assert.Contains("Destroy 7/100 enemies", show);
		Assert.Contains("Destroy 7/1000 enemies", show);
		Assert.Equal(17, show.Split('\n').Count(l => l.Contains("/TxtDescription: ")));
		// Claiming pays 100 coins (500 to 600), unlocks the service achievement, ticks the row and
		// hides its reward button.
		show = S(p, "press AchievementItem.OnClickReward -1");
		Assert.Equal(("600$", "You received 100 coins"), (L(show, "TxtMoney"), L(show, "TxtMessage")));
		Assert.Contains("[PlayGames] UnLockAchievement ach_buy_towers", show);
		Assert.Equal(600, GameSharedPref.GetCoin());
		var row = Find<AchievementSceneManager>().gridMain.transform.Find("-1");
		Assert.True(row.Find("Tick").gameObject.activeSelf);
		Assert.False(row.Find("BtnReward").gameObject.activeSelf);
		show = S(p, "press PopupConfirm.OnClickYes", "press AchievementSceneManager.OnClickExit", "wait 0.2");
		Assert.Contains("scene: WorldScene", show);
		// With the reward taken, the map's badge is gone.
		Assert.Null(L(show, "TxtNotification"));
		Do(p, "press UIMapManager.OnClickAchievement", "wait 0.1");
		// When the scene reopens, the claimed row is named "999", ticked, and keeps its text.
		row = Find<AchievementSceneManager>().gridMain.transform.Find("999");
		Assert.True(row.Find("Tick").gameObject.activeSelf);
		Assert.Equal("Buy 3/3 towers", row.Find("TxtDescription").GetComponent<UILabel>().text);
		Assert.Contains("scene: WorldScene\n", S(p, "key escape"));
	}

	[Fact]
	public void TowerInfoList()
	{
		using var p = new Play();
		string show = p.ToWorld() + S(p, "press UIMapManager.OnClickTowerInfo");
		string[] lines = show.Split('\n');
		// Ten towers show a range line. Nine show an attack line and two an effect-time line.
		Assert.Equal(10, lines.Count(l => l.Contains("Range : ")));
		Assert.Equal(9, lines.Count(l => l.Contains("/TxtAttack: ")));
		Assert.Equal(2, lines.Count(l => l.Contains("/TxtTimeImpact: ")));
		foreach (string s in new[] { "Range : [00FFFFFF]1.5 tiles[-], single target", "Range : [00FFFFFF]1.8 tiles[-], area target",
			"Range : [00FFFFFF]1.4 tiles[-], around target", "Slow : [00FFFFFF]2 seconds[-]", "Time Attack : [00FFFFFF]0.6 seconds[-]",
			"Cost : [00FFFFFF]100$[-], upgrade : [00FFFFFF]62$[-]", "Cost : [00FFFFFF]180$[-], upgrade : [00FFFFFF]111$[-]",
			"Upgrade tower : Attack +10%, effect time +10%" })
			Assert.Contains(s, show);
		// Both the exit button and escape return to the world map.
		Assert.Contains("scene: WorldScene\n", S(p, "press TowerInfoScene.OnClickExit"));
		Assert.Contains("scene: WorldScene\n", S(p, "press UIMapManager.OnClickTowerInfo", "key escape"));
	}

	[Fact]
	public void ExitPromptLeaderboardAchievementsUiInvite()
	{
		using var p = new Play();
		p.ToWorld();
		string show = S(p, "press UIMapManager.OnClickExit");
		Assert.Equal(("Exit Game", "Are you sure exit game?"), (L(show, "TxtTitle"), L(show, "TxtMessage")));
		// The exit confirm's Yes logs "Quit" as a line of its own.
		Assert.Contains("Quit", Do(p, "press PopupConfirm.OnClickYes").Split('\n'));
		Assert.Contains("[PlayGames] AuthenticateAndShowLeaderBoard", Do(p, "press UIMapManager.OnClickLeaderBoard"));
		Assert.Contains("[Facebook] InviteFriend", Do(p, "press UIMapManager.OnClickFacebook"));
		Assert.Contains("[PlayGames] ShowAchievementUI", Do(p, "press UIMapManager.OnClickAchievement", "press AchievementSceneManager.OnClickShowAchievement"));
	}

	[Fact]
	public void ConfirmDialogYesNoAndSecondShowIgnored()
	{
		using var p = new Play();
		p.ToWorld();
		// Escape on the world map opens the exit confirm. No closes it without quitting.
		string out1 = S(p, "key escape");
		Assert.Equal("Are you sure exit game?", L(out1, "TxtMessage"));
		string out2 = S(p, "press PopupConfirm.OnClickNo", "wait 0.4");
		Assert.DoesNotContain("Quit", out2.Split('\n'));
		Assert.Null(L(out2, "TxtMessage"));
		PlayerPrefs.SetInt("max_level", 2);
		// While the reset confirm is open, escape and the exit button do not replace it: the reset
		// title and message remain. Yes then resets max_level to 0 and does not quit.
		string show = S(p, "press UIMapManager.OnClickButtonSetting", "press PopupSettings.OnClickResetProgress", "key escape", "press UIMapManager.OnClickExit");
		Assert.Equal(("Confirm", "Are you sure reset game?"), (L(show, "TxtTitle"), L(show, "TxtMessage")));
		string log = Do(p, "press PopupConfirm.OnClickYes");
		Assert.DoesNotContain("Quit", log.Split('\n'));
		Assert.Equal(0, GameSharedPref.GetMaxLevel());
	}

	[Fact]
	public void UtilitiesCallersUse()
	{
		// Encrypt and Decrypt with the same flag round-trip the text.
		string c = Utils.Encrypt("ca-app-pub-1/2", true);
		Assert.NotEqual("ca-app-pub-1/2", c);
		Assert.Equal("ca-app-pub-1/2", Utils.Decrypt(c, true));
		bool called = false;
		// TryDecrypt returns 0 and calls the callback when the input cannot be decrypted. It also
		// returns 0 for text that is not a number, without throwing when the callback is null. A
		// number decrypts to its value without calling the callback.
		Assert.Equal(0, Utils.TryDecrypt("not base64!", () => called = true));
		Assert.True(called);
		Assert.Equal(0, Utils.TryDecrypt(Utils.Encrypt("abc", true), null));
		Assert.Equal(42, Utils.TryDecrypt(Utils.Encrypt("42", true), () => throw new Exception("no callback expected")));
		// Seconds become zero-padded minutes and seconds: 75 gives "01:15".
		Assert.Equal(new[] { "00:05", "01:15", "10:00" }, new[] { 5, 75, 600 }.Select(Utils.ConvertSecondToTimer));
	}

	[Fact]
	public void SavedDataSurvivesHostRestart()
	{
		using var p = new Play();
		PlayerPrefs.SetInt("max_level", 1);
		PlayerPrefs.SetInt("level1_star", 2);
		p.ToWorld();
		PlayerPrefs.SetInt("coin", 1000);
		// 1000 coins pay 300 for the Machine Gun's first upgrade and 400 for the Ice Tower,
		// leaving 300.
		Do(p, "tap Level1", "press PanelGameMode.OnClickCasule", "wait 0.1", "press PanelUpgrade.OnClickUpgrade", "press TowerSelectionItem.OnButtonBuyClick 1tower");
		// SetCoin(-1000) leaves 0 rather than a negative balance. SetCoin(250) then gives 250.
		GameSharedPref.SetCoin(-1000);
		Assert.Equal(0, GameSharedPref.GetCoin());
		GameSharedPref.SetCoin(250);
		p.Host.Stop();
		// A second host is started on the same prefs file, so everything checked below must come
		// from disk.
		var h = new GameHost(PlayerPrefs.FilePath);
		h.Start();
		try
		{
			h.Execute("wait 3");
			var items = Find<UIMapManager>().levelItems;
			// The restarted map still shows level 1's 2 stars and level 2 as the one to play. The
			// upgrade panel keeps 250 coins, the next price of 600, Ice's cost, the first star and
			// attack 10.1.
			Assert.Equal((2, "level_item_play"), (Stars(items[0]), items[1].GetComponent<UISprite>().spriteName));
			h.Execute("tap Level1");
			string show = h.Execute("press PanelGameMode.OnClickCasule") + h.Execute("wait 0.1") + h.Execute("show");
			Assert.Equal(("250$", "600 Coin", "120$"), (L(show, "TxtMoney"), L(show, "LbCost"), L(show, "TowerIce/TxtCost")));
			Assert.True(PanelUpgrade.Instance.stars[0].activeSelf);
			Assert.Equal(10.1f, Saved("TowerMachine").attack);
		}
		finally { h.Stop(); }
	}
}
