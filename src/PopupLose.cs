/*
 * Builds and runs the defeat popup. The Instance getter shows the UI root, restores normal time
 * scale and loads the popup prefab under the UI root. Show fills in the score and coin reward,
 * stores the coins, plays a timed series of sounds and effects, and stops towers. It then reports
 * the failure with mode-specific details, records achievements and submits the score.
 * OnClickFinish returns to the world scene.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Rooster;

public class PopupLose : MonoBehaviour {
	static PopupLose instance;
	public UILabel txtScore;
	public UILabel txtCoin;

	//effect fire UI
	public GameObject buttonFinish;
	public List<GameObject> fireList;


	public static PopupLose Instance {
		get { 
			if (instance == null) {
				UIMainGameManager.Instance.ShowRoot();
				// Restoring a time scale of 1 keeps the delayed tweens in Show moving, since they
				// follow scaled time by default.
				Time.timeScale = 1;
				GameObject go = Utils.LoadPrefabNGUI("[PopupDefeat]", true, false, GameObject.Find("UI Root"));
				instance = go.GetComponent<PopupLose>();
			}
			return instance;
		}
	}
	
	public void Show () {
		txtScore.text = "Score : " + GameManager.Instance.totalPoint.ToString();
		// The reward is 2% of the score rounded up, so 250 points give 5 coins and 101 points give
		// 3 coins.
		int coin = (int)System.Math.Ceiling(GameManager.Instance.totalPoint * 0.02f);
		txtCoin.text = coin.ToString();
		transform.localPosition = new Vector3 (0, 38, 0);
		SoundManager.Instance.StopAllMusic ();

		GameSharedPref.SetCoin (coin);

		// Each step has its own delayed sequence timed from this call: an explosion at 0.2 s, the
		// lose sound at 0.5 s, button clicks from 1.2 to 2.4 s, fire effects at 3.8 s and the
		// finish button at 4.8 s.
		DOTween.Sequence ().AppendInterval (.2f).AppendCallback (delegate {
			SoundManager.Instance.PlaySound ("explosion_01");
		});

		DOTween.Sequence ().AppendInterval (.5f).AppendCallback (delegate {
			SoundManager.Instance.PlaySound ("lose_new");
		});
		
		DOTween.Sequence ().AppendInterval (1.2f).AppendCallback (delegate {
			SoundManager.Instance.PlaySound ("UI_button");
		});
		
		DOTween.Sequence ().AppendInterval (1.6f).AppendCallback (delegate {
			SoundManager.Instance.PlaySound ("UI_button");
		});

		DOTween.Sequence ().AppendInterval (2).AppendCallback (delegate {
			SoundManager.Instance.PlaySound ("UI_button");
		});

		DOTween.Sequence ().AppendInterval (2.4f).AppendCallback (delegate {
			SoundManager.Instance.PlaySound ("UI_button");
		});

		DOTween.Sequence ().AppendInterval (3.8f).AppendCallback (delegate {
			foreach (GameObject item in fireList) {
				item.SetActive(true);
				item.transform.DOScale(1, 1).SetEase(Ease.Linear);
			}
		});

		DOTween.Sequence ().AppendInterval (4.8f).AppendCallback (delegate {
			buttonFinish.transform.DOLocalMoveY(68, .5f);

			// The interstitial ad shows 0.7 to 1 second after the finish button starts sliding in.
			DOTween.Sequence().AppendInterval(Random.Range(.7f, 1)).AppendCallback(delegate {
				AdmobManager.Instance.ShowInterstitial ();
			});
		});

		Tower[] towers = FindObjectsOfType<Tower>();
		if (towers != null && towers.Length > 0) {
			foreach (Tower item in towers) {
				item.StopAllCoroutines();
			}
		}

		// Mode 0 is wave mode and mode 1 is timer mode. Each report adds that mode's on-screen
		// progress text to the level, coin and tower counts.
		if (LevellManager.Instance.levelData.mode == 0) {
			GoogleAnalyticManager.Instance.ReportEvent(EventCategory.LevelFail, "Level : " + GameSharedPref.GetCurrentLevel() + " | Total Coin : " + 
			                                           txtCoin.text + " | Total Towers : " + (towers != null && towers.Length > 0 ? towers.Length : 0) + " | " + 
			                                           ModeWave.Instance.txtWave.text + " | Mode : " + LevellManager.Instance.GetLevelMode());
		} else if (LevellManager.Instance.levelData.mode == 1) {
			GoogleAnalyticManager.Instance.ReportEvent(EventCategory.LevelFail, "Level : " + GameSharedPref.GetCurrentLevel() + " | Total Coin : " + 
			                                           txtCoin.text + " | Total Towers : " + (towers != null && towers.Length > 0 ? towers.Length : 0) + " | Number Kill : " + 
			                                           ModeTimer.Instance.txtNumberKill.text + " | Timer : " + ModeTimer.Instance.txtTimer.text + 
			                                           " | Mode : " + LevellManager.Instance.GetLevelMode());
		}

		AchivementManager.Instance.AddObject ("get_defeat");
		AchivementManager.Instance.CheckAchievement ();

		// The score is saved before the stored total is read and submitted.
		GameSharedPref.SaveScore (GameManager.Instance.totalPoint);
		GPSManager.Instance.PutScoreGame (GameSharedPref.GetTotalScore ());
	}
	
	public void OnClickFinish () {
		SoundManager.Instance.PlaySound ("UI_button2");
		Application.LoadLevel ("WorldScene");
	}
}
