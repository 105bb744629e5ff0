/*
 * Replays a pooled explosion from its first frame on each enable and returns it to the pool after
 * timeDestroy seconds.
 */
using UnityEngine;
using System.Collections;
using Rooster;

public class Explosion : MonoBehaviour {
	private tk2dSpriteAnimator anim;
	private Transform trans;
	public float timeDestroy = 0.8f;
	
	void Awake () {
		trans = transform;
		anim = GetComponent<tk2dSpriteAnimator>();
	}
	
	void OnEnable () {
		StartCoroutine("DestroyExplosion");
		if(anim != null) {
			anim.StopAndResetFrame();
			anim.Play();
		}
	}
	
	void OnDisable () {
		// Cancels the pending despawn if the object leaves early.
		StopAllCoroutines();
	}
	
	
	IEnumerator DestroyExplosion () {
		yield return new WaitForSeconds(timeDestroy);
		PoolUtils.Despawn(trans);
	}
}
