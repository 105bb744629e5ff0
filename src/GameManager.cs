using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rooster;
using DG.Tweening;

/// <summary>
/// Scene controller for one match: builds the tower bar, runs the start countdown, tracks coins and
/// score, and ends the match on loss or win.
/// </summary>
public class GameManager : MonoBehaviour {

	static GameManager instance;
	public tk2dCamera cameraGame;
	public tk2dCamera cameraUI;
	public Enemy[] enemies;

	/// <summary>
	/// Countdown length in seconds; StartGame ticks it down once per second and starts the match
	/// when it reaches 0.
	/// </summary>
	private int timerStart = 5;



	public Transform parentMainGame;
	public Transform panelTower;

	/// <summary>
	/// draw label point
	/// </summary>
	public tk2dTextMesh txtPoint;

	/// <summary>
	/// draws text label label.
	/// </summary>
	public tk2dTextMesh txtFieldRunner;

	/// <summary>
	/// The text field runner timer.
	/// </summary>
	public tk2dTextMesh txtFieldRunnerTimer;

	/// <summary>
	/// text label cost gamep.
	/// </summary>
	public tk2dTextMesh txtCostGame;

	/// <summary>
	/// text label level.
	/// </summary>
	public tk2dTextMesh txtLevel;
	List<TowerItem> towerItemList = new List<TowerItem>();

	/// <summary>
	/// Lazily looks up the scene object; returns null if no GameManager is in the scene.
	/// </summary>
	public static GameManager Instance {
		get { 
			if (instance == null) 
				instance = FindObjectOfType<GameManager>();
			return instance;
		}
	}

	/// <summary>
	/// preperty gets or sets the cost game.
	/// </summary>
	/// <value>The cost game</value>
	public int costGame{get;set;}

	/// <summary>
	/// properties get or sets the total point
	/// </summary>
	/// <value>The total point.</value>
	public int totalPoint { get; set; }

	/// <summary>
	/// The countdown coroutine is started by name so that StartGame can stop it by the same name.
	/// </summary>
	void Awake () {
		MapUtils.ResetMap ();
		LoadTowers ();
		StartCoroutine ("StartGame");
		GameContext.Instance.SetGameState (GameContext.MAIN_GAME);
		SoundManager.Instance.StopAllMusic ();
	}

	private void Start () {
		if (LevellManager.Instance.IsWaveMode)
			ModeWave.Instance.Init ();
		else if (LevellManager.Instance.IsTimerMode)
			ModeTimer.Instance.Init ();

		// Coins start at the level's cost value, and buy buttons are greyed out right away against
		// that amount.
		costGame = LevellManager.Instance.levelData.cost;
		txtCostGame.text = LevellManager.Instance.levelData.cost.ToString ();
		CheckCostEnoughtBuyTower ();
		txtLevel.text = "Level " + GameSharedPref.GetCurrentLevel () + " - " + LevellManager.Instance.GetLevelMode ();

		AdmobManager.Instance.HideBanner ();
		AdmobManager.Instance.RequestInterstitial ();

		AchivementManager.Instance.ClearObjectList ();
	}

	/// <summary>
	/// The first tick comes after one second, so the label shows 4, 3, 2, 1, 0 and the match starts
	/// about five seconds in.
	/// </summary>
	IEnumerator StartGame () {
		while (true) {
			yield return new WaitForSeconds (1);
			timerStart--;
			txtFieldRunnerTimer.text = timerStart.ToString();

			if (timerStart == 0) {
				txtFieldRunner.gameObject.SetActive(false);
				txtPoint.gameObject.SetActive(true);

				if (LevellManager.Instance.IsTimerMode)
					ModeTimer.Instance.StartSubTime ();
				else if (LevellManager.Instance.IsWaveMode)
					ModeWave.Instance.StartWave ();
				
				LevellManager.Instance.StartGame ();
				// Stopping by name ends this loop; without it timerStart would go negative and the
				// match would start again only if it wrapped.
				StopCoroutine("StartGame");
			}
		}
	}

	/// <summary>
	/// Loads the towers.
	/// </summary>
	public void LoadTowers () {

		// Most expensive tower first, so it gets slot 0 at the right edge of the panel.
		List<TowerAI> listTowerAI = TowerConfig.Instance.GetListSelectionTowerAI ().OrderByDescending(d => d.cost).ToList();
		for(int i = 0; i < listTowerAI.Count; i++) {
			TowerItem towerItem = TowerConfig.Instance.GetTowerItemByName(listTowerAI[i].towerAnim);
			GameObject item = Instantiate (towerItem.gameObject, transform.position, Quaternion.identity);

			//cal pos
			item.transform.parent = panelTower;
			// Slots step left by 1.15 units: i = 2 gives x = -2.3.
			item.transform.localPosition = new Vector3(-i - i*0.15f, 0, 0);
			towerItemList.Add(item.GetComponent<TowerItem>());
		}
	}

	/// <summary>
	/// update point game
	/// </summary>
	public void UpdateCostGame (int cost) {
		// cost is added, so pass a negative value to spend coins.
		costGame += cost;
		txtCostGame.text = costGame.ToString ();
		CheckCostEnoughtBuyTower ();
		CircleTool.Instance.CheckEnoughUpgrade ();
	}

	/// <summary>
	/// Checks the cost enought buy tower.
	/// </summary>
	private void CheckCostEnoughtBuyTower () {
		for (int i = 0; i < towerItemList.Count; i++) {
			// A tower stays active when its cost equals the current coins exactly.
			if (towerItemList[i].tower.cost > costGame) {
				towerItemList[i].Deactived();
			}
			else towerItemList[i].Actived();
		}
	}

	/// <summary>
	/// update point game when player kill enemy
	/// </summary>
	public void UpdatePoint (int point) {
		totalPoint += point;
		txtPoint.text = totalPoint.ToString ();
	}

	/// <summary>
	/// Stops enemy movement and all towers.
	/// </summary>
	void StopEnemyWalk () {
		Enemy[] enemies = FindObjectsOfType<Enemy>();
		if (enemies.Length > 0) {
			for (int i =0; i < enemies.Length; i++) {
				DOTween.Kill(enemies[i].transform);
			}
		}

		StopAllTower ();
	}

	/// <summary>
	/// Stops all coroutine in towers.
	/// </summary>
	void StopAllTower () {
		TowerAI[] towers = FindObjectsOfType<TowerAI>();
		if (towers.Length > 0) {
			for (int i =0; i < towers.Length; i++) {
				towers[i].StopAllCoroutines();
			}
		}
	}

	/// <summary>
	/// Show popup game over when player loses this instance.
	/// </summary>
	public void GameOver () {
		MapManager.Instance.StopAllCoroutines ();
		StopEnemyWalk ();
		// Waits one second so the stopped scene stays visible before the lose popup opens.
		DOTween.Sequence().AppendInterval(1).AppendCallback(delegate {
			PopupLose.Instance.Show();
		});
	}

	/// <summary>
	/// Showwins the popup winning.
	/// </summary>
	public void Winning () {
		MapManager.Instance.StopAllCoroutines ();
		GameSharedPref.PassLevel ();
		StopEnemyWalk ();
		// Level progress is saved before the victory popup opens.
		PopupVictory.Instance.Show ();
	}
}
