/*
 * Menu scene controller: button handlers play a click sound and load a scene, Awake schedules two
 * startup click sounds, and Escape returns to WorldScene.
 */
using UnityEngine;
using Rooster;
using DG.Tweening;

public class MenuManager : MonoBehaviour {
	
	private static MenuManager instance;
	
	public static MenuManager Instance {
		get {
			// The scene lookup runs only while no instance is cached, so later calls reuse the
			// first one found.
			if (instance == null) {
				instance = FindObjectOfType<MenuManager> ();
			}
			return instance;
		}
	}
	
	void Awake () {
		// Two separate sequences play the same sound at 0.05 s and at 0.56 s after Awake.
		DOTween.Sequence ()
			.AppendInterval (0.05f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("UI_button");
		});

		DOTween.Sequence ()
			.AppendInterval (0.56f)
			.AppendCallback (() => {
			SoundManager.Instance.PlaySound ("UI_button");
		});
	}

	public void OnClickPlayGame ()
	{
		SoundManager.Instance.PlaySound ("UI_button2");
		Application.LoadLevel ("GameScene");
	}
	
	public void OnClickButtonBackToWorld ()
	{
		SoundManager.Instance.PlaySound ("UI_button2");
		Application.LoadLevel ("WorldScene");
	}
	
	public void OnClickAddMoney ()
	{
		SoundManager.Instance.PlaySound ("UI_button2");
		Application.LoadLevel ("ShopScene");
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("WorldScene");
		}
	}
}
