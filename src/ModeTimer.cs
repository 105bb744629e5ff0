/*
 * Runs the timer-mode countdown and kill counter. Init shows the level's time, StartSubTime starts
 * the per-second countdown, and UpdateNumberKill adds one kill per call.
 */
using UnityEngine;
using System.Collections;

public class ModeTimer : MonoBehaviour {
	static ModeTimer instance;
	
	public static ModeTimer Instance {
		get { 
			if (instance == null) {
				instance = FindObjectOfType<ModeTimer>();
			}
			return instance;
		}
	}

	public GameObject panelTimer;
	public tk2dTextMesh txtTimer;
	public tk2dTextMesh txtNumberKill;

	int totalKill;

	int totalTime;

	public void Init () {
		totalTime = LevellManager.Instance.levelData.time;
		panelTimer.SetActive (true);
		txtTimer.gameObject.SetActive (true);
		txtTimer.text = Utils.ConvertSecondToTimer (LevellManager.Instance.levelData.time);
	}

	public void StartSubTime () {
		txtNumberKill.gameObject.SetActive (true);
		txtNumberKill.text = "Kill 0 / " + LevellManager.Instance.levelData.kill;
		StartCoroutine ("UpdateTimer");
	}

	public void UpdateNumberKill () {
		totalKill ++;
		txtNumberKill.text = "Kill " + totalKill + " / " + LevellManager.Instance.levelData.kill;
	}

	IEnumerator UpdateTimer () {
		while (true) {
			yield return new WaitForSeconds(1);
			totalTime --;
			txtTimer.text = Utils.ConvertSecondToTimer (totalTime);

			// At zero the outcome is decided once, because stopping the coroutines ends this loop.
			// Reaching the kill target, for example 20 of 20, wins, and anything less loses.
			if (totalTime <= 0) {
				StopAllCoroutines ();
				if (totalKill >= LevellManager.Instance.levelData.kill)
					GameManager.Instance.Winning ();
				else
					GameManager.Instance.GameOver();
			}
		}
	}
}
