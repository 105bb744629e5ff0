/*
 * Keeps a pooled health bar 0.3 units above one enemy, hands its renderers to that enemy, and
 * moves it on every fixed update until the bar is disabled.
 */
using UnityEngine;
using System.Collections;

public class HPFollow : MonoBehaviour {
	private Enemy enemy;
	private Vector3 followPos;
	public tk2dClippedSprite bar;
	
	private Transform trans;
	WaitForFixedUpdate wait = new WaitForFixedUpdate();

	void Awake () {
		trans 	= transform;
	}

	void OnEnable () {
		// Back to full width so a reused bar doesn't show the previous enemy's health.
		bar.transform.localScale = Vector3.one;
	}

	void OnDisable () {
		StopAllCoroutines();
	}

	public void Follow (Enemy enemy) {
		this.enemy = enemy;
		followPos.x = enemy.enmTrans.position.x;
		followPos.y = enemy.enmTrans.position.y + 0.3f;
		followPos.z = 0;
		trans.position = followPos;

		enemy.SetHpBar(gameObject, bar);
		// One order above the enemy's sprite so the bar draws over it.
		gameObject.GetComponent<tk2dSprite>().SortSpriteTk2d(enemy.sortOrderBegin + 1);

		StartCoroutine("StartFollow");
	}

	IEnumerator StartFollow () {
		while(true) {
			yield return wait;
			followPos.x = enemy.enmTrans.position.x;
			followPos.y = enemy.enmTrans.position.y + 0.3f;
			followPos.z = 0;
			trans.position = followPos;
		}
	}
}
