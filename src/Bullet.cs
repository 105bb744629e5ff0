using UnityEngine;
using Rooster;

/// <summary>
/// Base of the pooled shots: the tower that fired it. Explosion puts the effect (if any) at the
/// target and returns the bullet to its pool.
/// </summary>
public class Bullet : MonoBehaviour {
	public Transform explosion;
	public Tower tower { get; set; }
	public Transform bulletTransform { get; set; }

	public virtual void OnEnable () {
		bulletTransform = transform;
	}

	public virtual void OnDisable () {
	}

	public void Explosion (Transform target) {
		if(explosion != null) {
			PoolUtils.Spawn<global::Explosion>(explosion, target.position, Quaternion.identity).gameObject.Sort(Layers.LAYER_SORT_HUD);
		}
		PoolUtils.Despawn(bulletTransform);
	}
}
