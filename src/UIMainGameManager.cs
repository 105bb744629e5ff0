/*
 * Controls the main-game HUD: the pause, speed and settings buttons, the overlay root and box, and
 * the tower panel. The chosen speed (1 or 2) is kept in the timeScale property apart from
 * Time.timeScale, so pausing to 0 and resuming restores it. ShowRoot and HideRoot open and close
 * the overlay around the settings menu and popups.
 */
using UnityEngine;
using DG.Tweening;

public class UIMainGameManager : MonoBehaviour {

	private static UIMainGameManager instance;
	public Transform panelTower;
	public tk2dButton buttonPause;
	public tk2dButton buttonSpeed;
	public tk2dButton buttonSettings;
	public static bool IsTouch = false;
	public GameObject UIRoot;
	public GameObject box;
	private bool IsPause;
	private Vector3 panelPos;
	public GameObject settingGrid;
	private bool isKeyPause;

	public static UIMainGameManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType<UIMainGameManager> ();
			}
			return instance;
		}
	}

	public int timeScale {
		get;
		set;
	}

	void Awake () {
		IsPause = false;
		this.timeScale = 1;
		Utils.RegisterButtonListener (buttonPause, OnClickPause);
		Utils.RegisterButtonListener (buttonSpeed, OnClickSpeed);
		Utils.RegisterButtonListener (buttonSettings, OnClickSettings);
	}

	public void ShowRoot ()
	{
		if (UIRoot != null) {
			Time.timeScale = 0.0f;
			box.SetActive (true);
			UIRoot.SetActive (true);
		}
	}

	public void HideRoot ()
	{
		if (UIRoot != null) {
			// While paused, the overlay closes at once and time stays at 0. Otherwise the chosen
			// speed returns first, so the 0.4 s DOTween delay, which runs in scaled time, can
			// elapse before the overlay hides.
			if (IsPause) {
				Time.timeScale = 0.0f;
				HideRootNotTween ();
			} else {
				Time.timeScale = this.timeScale;
				DOTween.Sequence ()
					.AppendInterval (0.4f)
					.AppendCallback (() => {
					box.SetActive (false);
					UIRoot.SetActive (false);
				});
			}
		}
	}

	public void HideRootNotTween () {
		box.SetActive (false);
		UIRoot.SetActive (false);
	}

	private void OnClickSettings(tk2dButton source) {
		ShowRoot ();
		ShowSettingControl ();
	}
	
	private void OnClickSpeed(tk2dButton source) {
		if(this.timeScale == 1) {
			buttonSpeed.GetComponent<tk2dSprite>().SetSprite("hud_fast_forward");
			
			// While paused, only the stored speed changes, so the next unpause resumes at it; e.g.
			// toggling to 2 while paused and then pressing play sets Time.timeScale to 2.
			if (IsPause) {
				this.timeScale = 2;
			} else {
				Time.timeScale = 2;
				this.timeScale = 2;
			}
		}
		else
		{
			buttonSpeed.GetComponent<tk2dSprite>().SetSprite("hud_fast_forward_disabled");
			
			if (IsPause) {
				this.timeScale = 1;
			} else {
				Time.timeScale = 1;
				this.timeScale = 1;
			}
		}
	}
	
	private void OnClickPause(tk2dButton source) {
		// Any positive Time.timeScale counts as running, so the pause button also works at speed
		// 2.
		if(Time.timeScale > 0) {
			buttonPause.GetComponent<tk2dSprite>().SetSprite("hud_play");
			Time.timeScale = 0;
			IsPause = true;
		} else {
			buttonPause.GetComponent<tk2dSprite>().SetSprite("hud_pause");
			Time.timeScale = this.timeScale;
			IsPause = false;
		}
	}

	public void HidePanelTower ()
	{
		// With time stopped a DOTween move would not advance, so the panel is placed directly.
		if (Time.timeScale == 0) {
			panelPos.x = panelTower.localPosition.x;
			panelPos.y = -1.5f;
			panelTower.localPosition = panelPos;
		} else {
			panelTower.DOLocalMoveY (-1.5f, 0.2f).SetEase (Ease.Linear);
		}
	}

	public void ShowPanelTower ()
	{
		if (Time.timeScale == 0) {
			panelPos.x = panelTower.localPosition.x;
			panelPos.y = 0.55f;
			panelTower.localPosition = panelPos;
		} else {
			panelTower.DOLocalMoveY (0.55f, 0.2f).SetEase (Ease.Linear);
		}
	}

	public void ShowSettingControl () {
		ShowRoot ();
		settingGrid.SetActive (true);
		SettingControlManager.Instance.Show ();
	}

	public void HideSettingControl () {
		settingGrid.SetActive (false);
		HideRoot ();
		isKeyPause = false;
	}

	public void HideBox () {
		box.SetActive (false);
	}

	void Update () 
	{
		// isKeyPause blocks repeated Escape presses until HideSettingControl clears it.
		if (Input.GetKeyDown (KeyCode.Escape) && !isKeyPause) {
			isKeyPause = true;
			ShowRoot ();
			ShowSettingControl ();
		}
	}
}
