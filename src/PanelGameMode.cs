/*
 * Slides a grid of game-mode buttons in and out, and each button stores its mode in GameSharedPref
 * before loading UpgradeScene.
 */
using UnityEngine;
using DG.Tweening;

public class PanelGameMode : MonoBehaviour {
	private static PanelGameMode instance;

	public static PanelGameMode Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<PanelGameMode> ();
			}
			return instance;
		}
	}

	private Vector3 posCurrent;
	private Transform trans;
	public UIGrid gridGameMode;

	void Awake () {
		trans = transform;
		posCurrent = trans.position;
	}

	public void Show (Vector3 position) {
		// The grid is snapped to y -500 first, so every Show plays the full 0.5 s rise to -280
		// from the same start.
		gridGameMode.transform.localPosition = new Vector3 (0, -500, 0);
		gridGameMode.transform.DOLocalMoveY (-280, 0.5f );
	}

	public void Hide () {
		gridGameMode.transform.DOLocalMoveY (-500, 0.5f );
	}

	public void OnClickCasule ()
	{
		// The mode is saved before LoadLevel, so the stored choice is already written when the
		// scene changes.
		GameSharedPref.SetCurrentMode(Constants.MODE_CASULE);
		Application.LoadLevel ("UpgradeScene");
	}

	public void OnClickTough ()
	{
		GameSharedPref.SetCurrentMode(Constants.MODE_TOUGH);
		Application.LoadLevel ("UpgradeScene");
	}

	public void OnClickHeroic ()
	{
		GameSharedPref.SetCurrentMode(Constants.MODE_HEROIC);
		Application.LoadLevel ("UpgradeScene");
	}
}
