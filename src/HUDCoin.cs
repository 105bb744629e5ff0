/*
 * Shows a pooled amount text at a position, coin 25 reading "25$", that floats up 0.18 units over
 * 0.45 seconds and then returns to the pool.
 */
using UnityEngine;
using Rooster;
using DG.Tweening;

public class HUDCoin : MonoBehaviour {
	
	public static void Spawn (Transform transPos, float coin) {
		tk2dTextMesh txt = PoolUtils.Spawn<tk2dTextMesh>("HudText", transPos.position, Quaternion.identity);
		txt.text = coin + "$";
		txt.transform.DOMoveY(transPos.position.y + 0.18f, 0.45f).OnComplete( () => {
			PoolUtils.Despawn(txt.transform);
		});
	}
	
} // HUDCoin
