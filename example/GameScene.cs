using System.Collections.Generic;
using Holoville.HOTween.Path;
using UnityEngine;

// The match scene, set up in code as the engine would load it; the level's map comes from Prefabs by the level file's map_name.
public static partial class Scenes
{
	static tk2dCamera Camera2d(string name, bool main)
	{
		var c = Build.Add<tk2dCamera>(name);
		c.transform.position = new Vector3(0, 0, -10);
		c.CameraSettings.orthographicSize = 3.2f;
		if (main) c.gameObject.tag = "MainCamera";
		return c;
	}

	static tk2dButton Button(string name, Transform parent, float x, float y)
	{
		var b = Build.At(Build.Add<tk2dButton>(name, parent), x, y);
		b.gameObject.AddComponent<tk2dSprite>();
		return b;
	}

	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static void GameScene()
	{
		Prefabs.Pool();
		if (Object.FindObjectOfType<GameContext>() == null) Build.Add<GameContext>("GameContext");
		var gm = Build.Add<GameManager>("GameManager");
		gm.cameraGame = Camera2d("GameCamera", true);
		gm.cameraGame.gameObject.AddComponent<PinchToZoom>();
		gm.cameraUI = Camera2d("UICamera", false);
		gm.enemies = Prefabs.Enemies;
		gm.parentMainGame = Build.Go("MainGame").transform;
		var hud = Build.Go("HUD").transform;
		gm.txtCostGame = Build.At(Build.Text("TxtCoin", hud), -4.2f, 2.9f);
		gm.txtLevel = Build.At(Build.Text("TxtLevel", hud), 0, 2.9f);
		gm.txtPoint = Build.At(Build.Text("TxtPoint", hud, "0"), 4.2f, 2.9f);
		gm.txtPoint.gameObject.SetActive(false);
		gm.txtFieldRunner = Build.Text("TxtFieldRunner", hud, "Enemies arrive in");
		gm.txtFieldRunnerTimer = Build.At(Build.Text("TxtTimerStart", gm.txtFieldRunner.transform, "5"), 0, -0.4f);

		var wave = Build.Add<ModeWave>("ModeWave", hud);
		wave.panelNormal = Off(Build.Go("PanelNormal", wave.transform));
		wave.txtLife = Build.At(Build.Text("TxtLife", wave.panelNormal.transform), -2.5f, 2.9f);
		wave.txtWave = Build.At(Build.Text("TxtWave", wave.panelNormal.transform), 2.2f, 2.9f);
		Off(wave.txtLife.gameObject);
		Off(wave.txtWave.gameObject);
		var timer = Build.Add<ModeTimer>("ModeTimer", hud);
		timer.panelTimer = Off(Build.Go("PanelTimer", timer.transform));
		timer.txtTimer = Build.At(Build.Text("TxtTimer", timer.panelTimer.transform), -2.5f, 2.9f);
		timer.txtNumberKill = Build.At(Build.Text("TxtNumberKill", timer.panelTimer.transform), 2.2f, 2.9f);
		Off(timer.txtTimer.gameObject);
		Off(timer.txtNumberKill.gameObject);

		// Tower bar at the bottom right: shown at local y 0.55, hidden at -1.5.
		var bar = Build.At(Build.Go("BottomBar").transform, 4.3f, -3.2f);
		gm.panelTower = Build.At(Build.Go("PanelTower", bar).transform, 0, 0.55f);

		var ui = Build.Add<UIMainGameManager>("UIMainGame");
		ui.panelTower = gm.panelTower;
		ui.buttonPause = Button("BtnPause", ui.transform, 4.4f, 2.4f);
		ui.buttonSpeed = Button("BtnSpeed", ui.transform, 3.7f, 2.4f);
		ui.buttonSettings = Button("BtnSettings", ui.transform, 3f, 2.4f);
		ui.box = Off(Build.Go("Box"));
		var root = Build.Go("UI Root").transform;
		ui.UIRoot = root.gameObject;
		var control = Build.Add<SettingControlManager>("SettingControl", root);
		ui.settingGrid = Off(control.gameObject);
		control.tweenAlpha = Build.Fade(control.gameObject);
		control.tweenPosGrid = Build.Add<TweenPosition>("Grid", control.transform);
		control.tweenPosGrid.from = control.tweenPosGrid.transform.localPosition = new Vector3(0, -680, 0);
		control.tweenPosGrid.to = new Vector3(0, -60, 0);
		control.tweenPosGrid.duration = 0.3f;
		control.fade = Build.Go("Fade", control.transform);
		Build.SettingsPopup(root);
		Build.ConfirmPopup(root);
		Off(root.gameObject);

		var tool = Build.At(Build.Add<CircleTool>("CircleTool"), 20, 20);
		tool.gameObject.AddComponent<tk2dSprite>();
		tool.btnUpgrade = Button("BtnUpgrade", tool.transform, 1, 0);
		tool.txtCoinUpgrade = Build.Text("TxtCoinUpgrade", tool.btnUpgrade.transform);
		tool.btnSell = Button("BtnSell", tool.transform, -1, 0);
		tool.txtCoinSell = Build.Text("TxtCoinSell", tool.btnSell.transform);
		Off(tool.btnUpgrade.gameObject);
		Off(tool.btnSell.gameObject);
		tool.left = Build.At(Build.Go("Left", tool.transform).transform, -1, 0);
		tool.right = Build.At(Build.Go("Right", tool.transform).transform, 1, 0);

		var bomb = Button("AtomicBomb", null, -4.2f, -2.7f).gameObject.AddComponent<AtomicBomb>();
		bomb.atomicBar = Build.Add<tk2dClippedSprite>("AtomicBar", bomb.transform);
		bomb.powerSprite = Build.Add<tk2dClippedSprite>("Power", bomb.transform);
		bomb.txtFire = Off(Build.Text("TxtFire", bomb.transform, "FIRE!").gameObject);
		bomb.airAtomic = Build.Add<HOPath>("AirStrike");
		bomb.airAtomic.Points = new[] { new Vector3(-6, 0, 0), new Vector3(0, 0, 0), new Vector3(6, 0, 0) };
		bomb.airAtomic.gameObject.AddComponent<tk2dSprite>();
		bomb.atomicAreas = new List<tk2dSpriteAnimator>();
		for (int i = 0; i < 3; i++)
		{
			var area = Build.At(Build.Add<tk2dSprite>("AtomicArea", null), -3 + 3 * i, 0).gameObject.AddComponent<tk2dSpriteAnimator>();
			area.AddClip("atomic_explosion", 8);
			bomb.atomicAreas.Add(area);
			Off(area.gameObject);
		}

		var hand = Build.At(Build.Add<HandTutorial>("HandTutorial"), 20, 20);
		hand.gameObject.AddComponent<tk2dSprite>();
		hand.handPanelText = Build.Text("HandPanelText", null, "Drag a tower onto a slot").transform;
		Build.At(Build.Add<ArrowManager>("Arrow"), 0, 10).gameObject.AddComponent<tk2dSprite>();
		Build.Add<TowerSound>("TowerSound");
	}
}
