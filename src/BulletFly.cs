using UnityEngine;

/// <summary>
/// A shot that flies from the gun to its enemy at speed units a second, hurts it on arrival and
/// explodes. An enemy gone before the hit is dropped: the shot lands where it was last seen.
/// </summary>
public class BulletFly : Bullet {
	public float speed = 8f;
	public Enemy enemy { get; set; }
	public Renderer blRenderer { get; set; }
	protected Vector3 offset;
	Vector3 targetPos;
	bool IsMove;

	public override void OnEnable () {
		base.OnEnable();
		blRenderer = GetComponentInChildren<Renderer>();
	}

	public override void OnDisable () {
		base.OnDisable();
		IsMove = false;
		offset = Vector3.zero;
	}

	public void Move () {
		targetPos = bulletTransform.position;
		IsMove = true;
	}

	protected void Update () {
		if(!IsMove)
			return;
		// Dropped once seen inactive, so a pooled respawn of the same enemy is not chased.
		if(enemy != null && enemy.gameObject.activeSelf)
			targetPos = enemy.enmTrans.position + offset;
		else
			enemy = null;
		Vector3 d = targetPos - bulletTransform.position;
		float step = speed * Time.deltaTime;
		if(d.magnitude > step) {
			bulletTransform.position += d.normalized * step;
			return;
		}
		bulletTransform.position = targetPos;
		IsMove = false;
		Hit();
	}

	protected virtual void Hit () {
		if(enemy != null)
			enemy.UpdateHPTower(tower);
		Explosion(enemy != null ? enemy.enmTrans : bulletTransform);
	}

	/// <summary>
	/// Area hit: every enemy within radius of the impact, except riders hidden in a jeep.
	/// </summary>
	protected void HitArea (float radius) {
		Vector2 pos = bulletTransform.position;
		foreach(GameObject go in GameObject.FindGameObjectsWithTag(Tags.ENEMY)) {
			Enemy e = go.GetComponent<Enemy>();
			if(e != null && go.GetComponent<Collider>().enabled && Vector2.Distance(go.transform.position, pos) <= radius)
				e.UpdateHPTower(tower);
		}
		Explosion(enemy != null ? enemy.enmTrans : bulletTransform);
	}
}
