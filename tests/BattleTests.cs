using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Commands;

// Battles (wave and timer levels, building towers, towers fighting, the jeep), driven from the host's start.
public class BattleTests
{
	// World map with the level open, the equipped towers (bought too), any other setup, then the level on Casual;
	// the level's data may be changed before the match starts.
	static Play Game(int level = 1, string towers = null, Action setup = null, Action<LevelData> data = null)
	{
		var p = new Play();
		PlayerPrefs.SetInt("max_level", level - 1);
		p.ToWorld();
		if (towers != null) foreach (var k in new[] { "tower_buy", "tower_selection" }) PlayerPrefs.SetString(k, towers);
		setup?.Invoke();
		Do(p, "tap Level" + level, "press PanelGameMode.OnClickCasule", "press MenuManager.OnClickPlayGame");
		data?.Invoke(LevellManager.Instance.levelData);
		Do(p, "wait 0.02");
		return p;
	}

	static Enemy[] Enemies { get { return UnityEngine.Object.FindObjectsOfType<Enemy>(); } }

	// Drags a tower button so the tower lands at (x, y): it follows the pointer 0.4 higher.
	static string Put(string tower, float x, float y) { return FormattableString.Invariant($"drag Item{tower}(Clone) {x} {y - 0.4f}"); }

	static float Z(Transform t) { return Mathf.Round(t.eulerAngles.z); }

	[Fact]
	public void WaveLevelCountdownWavesArrowLivesVictory()
	{
		using var p = Game(setup: () => PlayerPrefs.SetInt("setting_vibrate", 1));
		var count = Enumerable.Range(0, 4).Select(i => L(Show(p, i == 0 ? "wait 1.48" : "wait 1"), "TxtTimerStart"));
		Assert.Equal(new[] { "4", "3", "2", "1" }, count);
		string show = Show(p, "wait 1");
		Assert.Null(L(show, "TxtFieldRunner"));
		Assert.Equal("0", Find<GameManager>().txtFieldRunnerTimer.text);
		Assert.Equal(("Wave : 1 / 2", "10", "0"), (L(show, "TxtWave"), L(show, "TxtLife"), L(show, "TxtPoint")));
		// The arrow points left at the troop's first enemy on p1, kept inside the view.
		Transform arrow = Find<ArrowManager>().transform, first = Enemies.Single().transform;
		Assert.Equal(90f, Z(arrow));
		Assert.True(Vector2.Distance(new Vector2(-4.3f, first.position.y), arrow.position) < 0.01f);
		// Its health bar rides 0.3 above it, hidden until it is hit.
		var hp = Find<HPFollow>();
		Assert.True(Vector2.Distance(first.position + Vector3.up * 0.3f, hp.transform.position) < 0.05f);
		Assert.False(hp.GetComponent<Renderer>().enabled);
		// 1.5 s later it rests again though the troop's second enemy came meanwhile.
		Do(p, "wait 1.5");
		Assert.Equal((2, 10f), (Enemies.Length, arrow.position.y));
		// Each leg's facing: right along p1's first leg, down its second.
		Do(p, "wait 6.5");
		Func<Enemy, string> clip = e => e.GetComponent<tk2dSpriteAnimator>().CurrentClip.name;
		Assert.Equal(new[] { "runner_1_down", "runner_1_right", "runner_1_right" }, Enemies.Select(clip).OrderBy(n => n));
		Assert.Equal("runner_1_down", clip(first.GetComponent<Enemy>()));
		string log = Do(p, "wait 7");
		Assert.Equal("9", Find<ModeWave>().txtLife.text);
		Assert.Single(log.Split('\n'), "Vibrate");
		show = Show(p, "wait 10");
		Assert.Equal("FINAL WAVE", L(show, "TxtWave"));
		Assert.Null(Find<PopupVictory>());
		show = Show(p, "wait 20");
		Assert.Equal(("3", "Score : 0"), (L(show, "TxtLife"), L(show, "TxtScore")));
		Assert.NotNull(Find<PopupVictory>());
	}

	[Fact]
	public void NoLivesLeftStopsTheFieldAndBringsDefeatASecondLater()
	{
		using var p = Game(data: d => d.life = 1);
		string log = "";
		Until(p, () => { log += Do(p, "wait 0.02"); return Find<ModeWave>().txtLife.text == "0"; });
		Assert.DoesNotContain("Vibrate", log);
		var walker = Enemies.First().transform;
		Vector3 at = walker.position;
		Do(p, "wait 0.9");
		Assert.Null(Find<PopupLose>());
		Assert.Equal(at, walker.position);
		Assert.Equal("Score : 0", L(Show(p, "wait 0.2"), "TxtScore"));
		Assert.NotNull(Find<PopupLose>());
	}

	[Fact]
	public void PlaneFliesTheAirPathToItsFinishAndCostsALife()
	{
		using var p = Game(data: d => d.waves[0].troops[0] = new LevelData.Troop { name = "plane_1", number = 1, path = "p1" });
		Do(p, "wait 10");
		var plane = Enemies.Single().transform;
		// Halfway along f1, above the ground paths, facing its way.
		Assert.InRange(plane.position.y, 1.1f, 1.5f);
		Assert.InRange(plane.position.x, -1f, 3f);
		Assert.NotEqual(0f, Z(plane));
		Do(p, "wait 5.5");
		Assert.Equal(("9", false), (Find<ModeWave>().txtLife.text, plane.gameObject.activeSelf));
	}

	[Fact]
	public void TimerLevelClockAndKillsShortOfTargetLose()
	{
		using var p = Game(2);
		string show = Show(p, "wait 5.5");
		Assert.Equal(("Kill 0 / 5", "00:50", null), (L(show, "TxtNumberKill"), L(show, "TxtTimer"), L(show, "TxtLife")));
		// The tutorial hand belongs to level 1 only.
		Assert.Null(L(show, "HandPanelText"));
		Assert.Null(Find<HandTutorial>());
		Assert.Equal("00:40", L(Show(p, "wait 10"), "TxtTimer"));
		Assert.Equal("00:00", L(Show(p, "wait 40"), "TxtTimer"));
		Assert.Null(Find<PopupLose>());
		Do(p, "wait 1");
		Assert.NotNull(Find<PopupLose>());
		Assert.Null(Find<PopupVictory>());
	}

	[Fact]
	public void TimerLevelKillsMeetingTheTargetWin()
	{
		using var p = Game(2, data: d => (d.kill, d.time) = (1, 10));
		Do(p, Put("TowerMachine", -3.5f, -0.7f));
		Until(p, () => Find<ModeTimer>().txtNumberKill.text == "Kill 1 / 1");
		Assert.Null(Find<PopupVictory>());
		Do(p, "wait 10");
		Assert.NotNull(Find<PopupVictory>());
		Assert.Null(Find<PopupLose>());
	}

	[Fact]
	public void BuildTowerBarOrderGreyOutPlaceAndCharge()
	{
		using var p = Game(1, "TowerMachine;TowerIce;TowerTesla", () => PlayerPrefs.SetInt("setting_grid", 2));
		var slots = Find<MapManager>().GetComponentsInChildren<tk2dSprite>(true).Where(s => s.name == "SelectArea").ToList();
		string[] bar = { "TowerTesla", "TowerIce", "TowerMachine" };
		var items = bar.Select(t => GameObject.Find("Item" + t + "(Clone)").GetComponent<TowerItem>()).ToArray();
		Func<string[]> sprites = () => items.Select(i => i.GetComponent<tk2dSprite>().CurrentSprite.name).ToArray();
		Assert.Equal(new[] { 0f, -1.15f, -2.3f }, items.Select(i => (float)Math.Round(i.transform.localPosition.x, 2)));
		Assert.Equal(bar, sprites());
		Assert.Equal("250$", L(Show(p), "ItemTowerTesla(Clone)/TxtCost"));
		var hand = Find<HandTutorial>().transform;
		Assert.NotEqual(Vector3.one * 20, hand.position);
		string show = Show(p, Put("TowerMachine", -3.5f, -0.7f));
		Assert.Equal("150", L(show, "TxtCoin"));
		var tower = Find<TowerMachine>();
		Assert.True(tower.IsPut);
		Assert.Equal(new Vector3(-3.5f, -0.7f, 0), tower.transform.position);
		// The grid set to "always" stays on.
		Assert.All(slots, s => Assert.True(s.gameObject.activeSelf));
		Assert.Equal(new[] { "TowerTesla_disabled", "TowerIce", "TowerMachine" }, sprites());
		// The first tower placed on level 1 sends the hand away.
		Assert.Equal(Vector3.one * 20, hand.position);
	}

	[Fact]
	public void BuildTowerRefusedOnTakenSlotOpenGroundOrShortCoinsGridPerSetting()
	{
		using var p = Game();
		var item = GameObject.Find("ItemTowerMachine(Clone)");
		var slots = Find<MapManager>().GetComponentsInChildren<tk2dSprite>(true).Where(s => s.name == "SelectArea").ToList();
		Assert.Equal(6, slots.Count);
		Assert.All(slots, s => Assert.False(s.gameObject.activeSelf));
		// The grid shows while a tower is held: on top for "drag", below for "hide"; gone on release.
		foreach (var (style, order) in new[] { (1, 2), (0, -5) })
		{
			PlayerPrefs.SetInt("setting_grid", style);
			item.SendMessage("OnMouseDown");
			Assert.All(slots, s => Assert.True(s.gameObject.activeSelf && s.SortingOrder == order));
			item.SendMessage("OnMouseUp");
			Assert.All(slots, s => Assert.False(s.gameObject.activeSelf));
		}
		Do(p, Put("TowerMachine", -3.5f, -0.7f), Put("TowerMachine", -3.5f, -0.7f), Put("TowerMachine", 0, 3));
		Assert.Equal(("150", 1), (Find<GameManager>().txtCostGame.text, UnityEngine.Object.FindObjectsOfType<TowerMachine>().Length));
		Do(p, Put("TowerMachine", -0.5f, -0.7f));
		Assert.Equal("TowerMachine_disabled", item.GetComponent<tk2dSprite>().CurrentSprite.name);
		string log = Do(p, Put("TowerMachine", 2.5f, -0.6f));
		Assert.DoesNotContain("tower_select", log);
		Assert.Equal(("50", 2), (Find<GameManager>().txtCostGame.text, UnityEngine.Object.FindObjectsOfType<TowerMachine>().Length));
	}

	[Fact]
	public void ShootingTowerAimsFiresOnItsIntervalAndAKillPaysOnce()
	{
		using var p = Game();
		Do(p, Put("TowerMachine", -3.5f, -0.7f));
		var tower = Find<TowerMachine>();
		Until(p, () => Enemies.Any(e => e.HPPool < 40));
		var enemy = Enemies.Single(e => e.HPPool < 40);
		Assert.Equal(30f, enemy.HPPool);
		var hp = UnityEngine.Object.FindObjectsOfType<HPFollow>().Single(h => h.GetComponent<Renderer>().enabled);
		Assert.Equal(0.75f, hp.bar.transform.localScale.x);
		// The gun turned to the enemy and the frame follows it.
		Assert.NotEqual(0f, Z(tower.gun));
		Assert.NotEqual(18, tower.GetComponent<tk2dSpriteAnimator>().CurrentFrame);
		Do(p, "wait 0.56");
		Assert.Equal(30f, enemy.HPPool);
		Do(p, "wait 0.1");
		Assert.Equal(20f, enemy.HPPool);
		Until(p, () => !enemy.gameObject.activeSelf);
		string show = Show(p);
		Assert.Equal(("160", "10", "10$"), (L(show, "TxtCoin"), L(show, "TxtPoint"), L(show, "HudText(Clone)")));
		Assert.NotNull(Find<Explosion>());
		Assert.Equal("160", L(Show(p, "wait 0.5"), "TxtCoin"));
	}

	[Fact]
	public void EveryShootingTowersShotHurtsByItsAttack()
	{
		foreach (var (t, hurt) in new[] { ("TowerRocket", 30f), ("TowerMissble", 45f), ("TowerLaser", 25f), ("TowerReaper", 24f), ("TowerTesla", 35f) })
		{
			using var p = Game(1, t);
			Do(p, Put(t, -3.5f, -0.7f));
			Until(p, () => Enemies.Length > 0);
			var e = Enemies[0];
			// Laser and Rocket hurt all within 0.5 of the impact: an enemy kept 0.3 away is hurt too, one far off is not.
			bool area = t == "TowerLaser" || t == "TowerRocket";
			Enemy near = area ? Extra(e, e.transform.position) : e, far = area ? Extra(e, new Vector3(5, 3)) : e;
			Until(p, () => { if (area) near.transform.position = e.transform.position + Vector3.right * 0.3f; return e.HPPool < 40 || near.HPPool < 40; });
			Assert.Equal((40 - hurt, 40 - hurt, area ? 40 : 40 - hurt), (e.HPPool, near.HPPool, far.HPPool));
			Assert.Equal(40 - hurt <= 0, !e.gameObject.activeSelf);
		}
	}

	// A standing enemy like e, with its health bar.
	static Enemy Extra(Enemy e, Vector3 at)
	{
		var x = Rooster.PoolUtils.Spawn<Enemy>(e.name.Replace("(Clone)", ""), at, Quaternion.identity);
		Rooster.PoolUtils.Spawn<HPFollow>("HpBar", at, Quaternion.identity).Follow(x);
		return x;
	}

	[Fact]
	public void AreaTowersBurnSlowOrBoth()
	{
		foreach (var (t, hurt, every, slow) in new[] { ("TowerFlame", 15f, 0.5f, false), ("TowerIce", 0f, 1f, true), ("TowerGas", 8f, 1f, true) })
		{
			using var p = Game(1, t);
			Do(p, Put(t, -3.5f, -0.7f));
			Enemy e = null;
			Until(p, () => (e = Enemies.FirstOrDefault()) != null && (e.HPPool < 40 || e.IsSlow));
			Assert.Equal((40 - hurt, slow ? 0.4f : 1f), (e.HPPool, e.tween.timeScale));
			Do(p, FormattableString.Invariant($"wait {every - 0.06f}"));
			Assert.Equal(40 - hurt, e.HPPool);
			Do(p, "wait 0.1");
			Assert.Equal(40 - 2 * hurt, e.HPPool);
			if (t == "TowerGas")
			{
				// Slowed for timeImpact (1.5 s): the tick at 1 s does not extend it.
				Do(p, "wait 0.4");
				Assert.Equal(0.4f, e.tween.timeScale);
				Do(p, "wait 0.1");
				Assert.Equal((1f, false), (e.tween.timeScale, e.IsSlow));
			}
		}
	}

	[Fact]
	public void PermanentUpgradeShowsInThePlacedTowersStats()
	{
		using var p = new Play();
		p.ToUpgrade();
		Do(p, "wait 0.1", "press PanelUpgrade.OnClickUpgrade", "press MenuManager.OnClickPlayGame", "wait 0.1", Put("TowerMachine", -3.5f, -0.7f));
		var saved = GameSharedPref.GetTowerData().tower_power.Single(x => x.name == "TowerMachine");
		var tower = Find<TowerMachine>();
		Assert.Equal(10.1f, saved.attack);
		Assert.Equal((saved.attack, saved.range, saved.time_attack), (tower.attackPool, tower.rangePool, tower.timeAttackPool));
		Assert.Equal(saved.range, tower.GetComponent<PathologicalGames.TargetTracker>().range.x);
		Until(p, () => Enemies.Any(e => e.HPPool < 40));
		Assert.Equal(29.9f, Enemies.Min(e => e.HPPool), 3);
	}

	static Play Jeep(string towers = null, Action setup = null)
	{
		return Game(1, towers, setup, d => (d.waves[0].troops[0].name, d.waves[0].troops[0].number) = ("jeep_1", 1));
	}

	static Enemy[] Riders() { return Enemies.Where(e => !e.IsJeep).ToArray(); }

	[Fact]
	public void DestroyedJeepReleasesItsHiddenRiders()
	{
		using var p = Jeep("TowerGas", () => TowerConfig.Instance.GetTowerPref("TowerGas").attack = 38);
		Do(p, Put("TowerGas", -3.5f, -0.7f));
		Until(p, () => Enemies.Length > 0);
		var jeep = Enemies.Single(e => e.IsJeep);
		var riders = Riders();
		Assert.Equal(2, riders.Length);
		// Hidden riders are neither seen nor gassed while the jeep is, but slow down with it.
		Until(p, () => jeep.HPPool < 100);
		Assert.All(riders, r => Assert.False(r.GetComponent<Renderer>().enabled || r.GetComponent<Collider>().enabled));
		Assert.All(riders, r => Assert.Equal(0.4f, r.tween.timeScale));
		Until(p, () => !jeep.gameObject.activeSelf);
		Assert.All(riders, r => Assert.Equal(40f, r.HPPool));
		Assert.All(riders, r => Assert.True(r.GetComponent<Renderer>().enabled && r.GetComponent<Collider>().enabled));
		// They go on at the jeep's pace: a rider's 15 s path takes the jeep's 14 s.
		Assert.All(riders, r => Assert.Equal(15f / 14f, r.tween.timeScale, 3));
		// Seen at once, they are gassed as they walk on.
		Vector3 at = riders[0].transform.position;
		Do(p, "wait 0.2");
		Assert.Contains(riders, r => r.HPPool == 2f);
		Assert.True(riders[0].transform.position.x > at.x + 0.03f);
		Until(p, () => riders.All(r => !r.gameObject.activeSelf), 2.5f);
	}

	[Fact]
	public void JeepAtFinishCostsOneLifeAndTakesItsRiders()
	{
		using var p = Jeep();
		Do(p, "wait 6");
		var riders = Riders();
		Until(p, () => Find<ModeWave>().txtLife.text == "9");
		Do(p, "wait 0.1");
		Assert.Equal(("9", 0), (Find<ModeWave>().txtLife.text, Enemies.Length));
		Assert.All(riders, r => Assert.False(r.gameObject.activeSelf));
	}
}
