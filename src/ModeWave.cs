/*
 * Tracks lives and the wave label in wave mode. Init reads lives and the wave count from the level
 * data, UpdateWave relabels each new wave, and UpdateLife removes one life and ends the game at
 * zero.
 */
using UnityEngine;
using Rooster;

public class ModeWave : MonoBehaviour {
	static ModeWave instance;
	
	public static ModeWave Instance {
		get { 
			if (instance == null) {
				instance = FindObjectOfType<ModeWave>();
			}
			return instance;
		}
	}
	
	public GameObject panelNormal;
	public tk2dTextMesh txtLife;
	public tk2dTextMesh txtWave;
	
	int numberLife;
	int numberWave;

	public void Init () {
		numberLife = LevellManager.Instance.levelData.life;
		numberWave = LevellManager.Instance.levelData.waves.Length;
		panelNormal.SetActive (true);
		txtLife.gameObject.SetActive (true);
		txtLife.text = numberLife.ToString ();
	}

	public void StartWave () {
		txtWave.gameObject.SetActive (true);
	}

	public void UpdateWave (int wave) {
		// With 5 waves, wave 3 shows 'Wave : 3 / 5' and wave 5 shows 'FINAL WAVE'; the pass_wave
		// achievement counts only while lives remain.
		if (wave == numberWave)
			txtWave.text = "FINAL WAVE";
		else
			txtWave.text = "Wave : " + wave + " / " + numberWave;

		if (numberLife > 0)
			AchivementManager.Instance.AddObject ("pass_wave");
	}
	
	public void UpdateLife () {
		numberLife --;
		if (numberLife <= 0) {
			txtLife.text = "0";
			GameManager.Instance.GameOver ();
		}
		else
			txtLife.text = numberLife.ToString ();
	}
}
