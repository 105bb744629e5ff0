/*
 * Builds and runs the end-of-level victory screen: it awards coins from the score and schedules
 * sounds, fireworks, an interstitial and the finish button on DOTween timers. It then records
 * stars, stops towers, ends the game, reports analytics and achievements, and saves the score.
 * Finish optionally opens a prompt on certain levels and returns to WorldScene.
 */
using UnityEngine;
using Rooster;
using System.Collections.Generic;
using DG.Tweening;

public class PopupVictory : MonoBehaviour
{
	private static PopupVictory instance;
	public UILabel txtScore;
	public UILabel txtCoin;
	public GameObject buttonFinish;
	public List<ParticleSystem> particleList;

	public static PopupVictory Instance {
		get {
			if (instance == null) {
				// ShowRoot sets Time.timeScale to 0, and resetting it to 1 keeps the scaled-time
				// DOTween delays in Show running.
				UIMainGameManager.Instance.ShowRoot ();
				Time.timeScale = 1.0f;

				// The popup is created from a prefab under the object named "UI Root" the first
				// time it is needed.
				GameObject obj = Utils.LoadPrefabNGUI ("[PopupVictory]", true, false, GameObject.Find ("UI Root"));
				instance = obj.GetComponent<PopupVictory> ();
			}
			return instance;
		}
	}

	public void Show ()
	{
		SoundManager.Instance.StopAllMusic ();
		// Coins are 5% of the score rounded up, e.g. 130 points give Ceil(6.5) = 7 coins.
		int totalCoin = (int)Mathf.Ceil (GameManager.Instance.totalPoint * 0.05f);

		txtScore.text = "Score : " + GameManager.Instance.totalPoint;
		txtCoin.text = totalCoin.ToString ();

		GameSharedPref.SetCoin (totalCoin);

		// All sequences start together, so each interval is a delay from this call: sound at 0.3
		// s, clicks at 0.62 and 1.3 s, fireworks at 2.5, 3.1, 3.7 and 4.3 s, and the finish button
		// at 4.5 s.
		DOTween.Sequence ()
			.AppendInterval (0.3f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("victory_new");
		});

		DOTween.Sequence ()
			.AppendInterval (0.62f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("UI_button");
		});

		DOTween.Sequence ()
			.AppendInterval (1.3f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("UI_button");
		});
		
		DOTween.Sequence ()
			.AppendInterval (4.5f)
			.AppendCallback (() => {
			buttonFinish.transform.DOLocalMoveY (68.0f, 0.5f);
		});

		DOTween.Sequence ()
			.AppendInterval (2.5f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("firework_02", 2.0f);
			// Each firework uses a fixed index, so particleList needs at least four entries.
			particleList [0].gameObject.SetActive (true);
			particleList [0].Play ();
		});

		DOTween.Sequence ()
			.AppendInterval (3.1f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("firework_02", 2.0f);
			particleList [1].gameObject.SetActive (true);
			particleList [1].Play ();
		});

		DOTween.Sequence ()
			.AppendInterval (3.7f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("firework_02", 2.0f);
			particleList [2].gameObject.SetActive (true);
			particleList [2].Play ();
		});

		DOTween.Sequence ()
			.AppendInterval (4.3f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("firework_02", 2.0f);
			particleList [3].gameObject.SetActive (true);
			particleList [3].Play ();
			// The interstitial is scheduled from the last firework callback, so it lands about 5.1
			// to 5.4 s after Show.
			DOTween.Sequence ()
				.AppendInterval (Random.Range (0.8f, 1.1f))
				.AppendCallback (() => {
				AdmobManager.Instance.ShowInterstitial ();
			});
		});

		GameSharedPref.SetStar (GameSharedPref.GetCurrentMode ());

		Tower[] towers = Object.FindObjectsOfType<Tower> ();
		if (towers.Length > 0) {
			foreach (Tower t in towers) {
				// Every tower found in the scene has all of its coroutines stopped once the level
				// is won.
				t.StopAllCoroutines ();
			}
		}

		GameContext.Instance.SetEndGame (true);

		// Only modes 0 and 1 are reported, and mode 1 adds the kill count read from the ModeTimer
		// label text.
		if (LevellManager.Instance.levelData.mode == 0) {
			GoogleAnalyticManager.Instance.ReportEvent (EventCategory.LevelPassed, "Level : " + GameSharedPref.GetCurrentLevel () + " | Total Coin : " + totalCoin + " | Total towers : " + ((towers != null && towers.Length > 0) ? towers.Length : 0)
				+ " | Mode : " + LevellManager.Instance.GetLevelMode ());
		} else if (LevellManager.Instance.levelData.mode == 1) {
			GoogleAnalyticManager.Instance.ReportEvent (EventCategory.LevelPassed, "Level : " + GameSharedPref.GetCurrentLevel () + " | Total Coin : " + totalCoin + " | Total Towers : " + ((towers != null && towers.Length > 0) ? towers.Length : 0)
				+ " | Number Kill : " + ModeTimer.Instance.txtNumberKill.text + " | Mode : " + LevellManager.Instance.GetLevelMode ());
		}

		AchivementManager.Instance.AddObject ("get_victory");

		if (LevellManager.Instance.GetLevelMode () == "Easy") {
			AchivementManager.Instance.AddObject ("win_level_easy", GameSharedPref.GetCurrentLevel ());
		} else if (LevellManager.Instance.GetLevelMode () == "Medium") {
			AchivementManager.Instance.AddObject ("win_level_medium", GameSharedPref.GetCurrentLevel ());
		} else if (LevellManager.Instance.GetLevelMode () == "Hard") {
			AchivementManager.Instance.AddObject ("win_level_hard", GameSharedPref.GetCurrentLevel ());
		}

		AchivementManager.Instance.CheckAchievement ();
		
		// The level is pushed to GPSManager only while the stored max level does not exceed
		// Constants.MAX_LEVEL.
		if(GameSharedPref.GetMaxLevel() <= Constants.MAX_LEVEL) {
			GPSManager.Instance.PutLevel(GameSharedPref.GetMaxLevel());
		}
		
		// SaveScore runs before GetTotalScore is read, so the pushed total is read after this
		// level's score has been saved.
		GameSharedPref.SaveScore(GameManager.Instance.totalPoint);
		GPSManager.Instance.PutScoreGame(GameSharedPref.GetTotalScore());
	}

	public void OnClickFinish ()
	{
		SoundManager.Instance.PlaySound ("UI_button2");

		if (GameContext.Instance.IsGooglePlus ()) {
			// The prompt appears only on levels 5, 10 and 15, and only when GameContext reports
			// IsGooglePlus.
			if (GameSharedPref.GetCurrentLevel() == 5 || GameSharedPref.GetCurrentLevel() == 10 || GameSharedPref.GetCurrentLevel() == 15) {
				 GooglePlus2x.showGooglePlus ("com.example.towerdefense.td2");
			}
		} 

		Application.LoadLevel ("WorldScene");
	}
}
