/*
 * Animates a loading label while it waits, then switches to the world scene after 2.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {
	public UILabel txtLoading;
	int index;

	// Use this for initialization
	void Start () {
		StartCoroutine ("LoadingStart");
		Invoke ("StartGame", 2.5f);
	}

	void StartGame () {
		Application.LoadLevel("WorldScene");
	}

	IEnumerator LoadingStart () {
		while (true) {
			yield return new WaitForSeconds(.2f);
			if (index == 0)
				txtLoading.text = "Loading";
			else if (index == 1)
				txtLoading.text = "Loading.";
			else if (index == 2)
				txtLoading.text = "Loading..";
			else if (index == 3)
				txtLoading.text = "Loading...";

			index++;
			// Wrapping to 0 after 3 cycles the label through zero to three dots, a full cycle
			// every 0.8 seconds.
			if (index >= 4)
			 index = 0;
		}
	}
}
