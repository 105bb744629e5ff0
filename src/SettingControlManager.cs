/*
 * Runs the in-game pause menu. Show pauses through GameContext and tweens the menu in, and Resume
 * tweens it out and hides the setting UI once the grid tween ends. Restart and Exit hide the menu
 * behind a PopupConfirm whose answer either loads a scene or brings the menu back.
 */
using UnityEngine;
using Rooster;

public class SettingControlManager : MonoBehaviour {

	private static SettingControlManager instance;

	public TweenAlpha tweenAlpha;
	public TweenPosition tweenPosGrid;

	private EventDelegate eventFinish;
	private Vector3 posBegin;
	private Vector3 posEnd;
	public GameObject fade;

	/// <summary>
	/// Static, so other code can check whether the menu is open without the instance.
	/// </summary>
	public static bool IsShow = false;

	public static SettingControlManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<SettingControlManager> ();
			}
			return instance;
		}
	}

	void Start () {
		// posBegin is where ShowGroup puts the grid, and posEnd is where HideGroup moves it while
		// a confirm popup is open.
		posEnd = new Vector3 (0, -680, 0);
		posBegin = new Vector3 (0, -60, 0);
	}

	public void Show () {
		IsShow = true;
		// Drops the handler added by the last Resume, so finishing the forward tween does not hide
		// the menu again.
		tweenPosGrid.onFinished.Remove (eventFinish);
		
		tweenAlpha.PlayForward ();
		tweenPosGrid.PlayForward ();
		GameContext.Instance.isPauseGame = true;
	}

	public void OnClickResume () {
		IsShow = false;
		tweenAlpha.PlayReverse ();
		tweenPosGrid.PlayReverse ();
		eventFinish = new EventDelegate (OnFinish);
		// OnFinish is attached after PlayReverse, so UIMainGameManager.HideSettingControl runs
		// once the grid has slid back.
		tweenPosGrid.onFinished.Add (eventFinish);
		UIMainGameManager.Instance.HideBox ();
		GameContext.Instance.isPauseGame = false;
	}

	private void OnFinish () {
		UIMainGameManager.Instance.HideSettingControl ();
	}
	
	public void OnClickRestart () {
		GameContext.Instance.isPauseGame = false;
		GoogleAnalyticManager.Instance.ReportEvent (EventCategory.ClickRestartGame, "Restart Game | Level : " + GameSharedPref.GetCurrentLevel () + " | Mode : " + LevellManager.Instance.GetLevelMode ());
		
		if (GameContext.Instance.IsAdmobInRestartGame()) {
			AdmobManager.Instance.ShowInterstitial();
		}
		
		HideGroup ();
		PopupConfirm.Instance.Show ("Restart Misson", "Are you sure restart misson?", () => {
			SettingControlManager.IsShow = false;
			// Time.timeScale persists across scene loads, so it is reset to 1 before the reload.
			Time.timeScale = 1.0f;
			Application.LoadLevel ("GameScene");
			
		}, () => {
			// Declining puts the menu back and requests another interstitial.
			AdmobManager.Instance.RequestInterstitial();
			ShowGroup ();
		});
	}
	
	public void OnClickOptions () {
		HideGroup ();
		PopupSettings.Instance.Show ();
	}
	
	public void OnClickExit () {
		GameContext.Instance.isPauseGame = false;
		GoogleAnalyticManager.Instance.ReportEvent (EventCategory.ClickExitMainGame, "Exit Game | Level : " + GameSharedPref.GetCurrentLevel () + " | mode : " + LevellManager.Instance.GetLevelMode ());
		HideGroup ();
		PopupConfirm.Instance.Show ("Quit Misson", "Are you sure quit misson?", () => {
			SettingControlManager.IsShow = false;
			Time.timeScale = 1.0f;
			Application.LoadLevel ("WorldScene");
			
		}, () => {
			ShowGroup ();
		});
	}

	public void HideGroup () {
		fade.SetActive (false);
		tweenPosGrid.transform.localPosition = posEnd;
	}

	public void ShowGroup () {
		fade.SetActive (true);
		tweenPosGrid.transform.localPosition = posBegin;
	}

	public void ShowFade () {
		fade.SetActive (true);
	}
}
