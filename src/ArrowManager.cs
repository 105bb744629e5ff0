/*
 * Moves one pulsing arrow, rotated to the requested direction, toward an enemy's clamped position,
 * and returns it to its start 1.5 seconds after the last call, through a lazily found singleton.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ArrowManager : MonoBehaviour {
	private static ArrowManager instance;
	public static ArrowManager Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<ArrowManager> ();
			}
			return instance;
		}
	}

	public enum DirectionArrow {UP, DOWN, LEFT, RIGHT};

	private Transform trans;
	Vector3 posBegin;
	private float camWidthMax;
	private Vector3 pos;

	void Awake () {
		trans = transform;
		posBegin = trans.position;
		trans.DOScale (Vector3.one * 0.9f, 0.4f).SetLoops (-1);
		// Horizontal limit is 3.2 scaled by aspect ratio: a 1920x1080 screen gives about 5.69, so
		// x is clamped to roughly -5.19 to 5.69.
		camWidthMax = ((float)Screen.width / Screen.height) * 3.2f;
	}

	public void FollowTroopDeploy (Transform enemy, DirectionArrow arrow) {
		switch (arrow) {
		case DirectionArrow.UP:
			trans.localRotation = Quaternion.Euler(new Vector3(0,0,0));
			break;
		case DirectionArrow.DOWN:
			trans.localRotation = Quaternion.Euler(new Vector3(0,0,180));
			break;
		case DirectionArrow.LEFT:
			trans.localRotation = Quaternion.Euler(new Vector3(0,0,90));
			break;
		case DirectionArrow.RIGHT:
			trans.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
			break;
		}

		pos.x = Mathf.Clamp (enemy.position.x, -camWidthMax + 0.5f, camWidthMax);
		pos.y = Mathf.Clamp (enemy.position.y, -2.7f, 3.2f);
		trans.DOMove (pos, 0.05f);

		// Restarting by name resets the 1.5 second timer, so repeated calls keep the arrow in
		// place.
		StopCoroutine ("HideArrow");
		StartCoroutine ("HideArrow");
	}

	IEnumerator HideArrow () {
		yield return new WaitForSeconds(1.5f);
		trans.position = posBegin;
	}
}
