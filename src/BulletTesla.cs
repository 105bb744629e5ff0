/*
 * After Move, draws a jittering line from the bullet to its enemy every frame, and 0.15 seconds
 * after the first drawn frame applies the tower's damage once and calls the inherited Explosion.
 */
using UnityEngine;
using System.Collections;

public class BulletTesla : Bullet {
	private LineRenderer line;
	public Enemy enemy { get; set; }

	private bool IsDes;
	private bool IsMove;
	public float numberPoint;

	public override void OnEnable () {
		base.OnEnable();
		line = GetComponent<LineRenderer> ();
		line.sortingLayerName = Layers.LAYER_SORT_TOWER;
		line.sortingOrder 	= SortOrders.LINE_TESLA;
	}

	public override void OnDisable () {
		base.OnDisable();
		// Cleared so a pooled bullet stays idle until Move is called again.
		IsDes = false;
		IsMove = false;
	}

	public void Move()
	{
		IsMove = true;
		// The LineRenderer needs at least numberPoint positions or these indexes fall out of
		// range.
		for (int i = 0; i < numberPoint;i++) 
		{
			line.SetPosition(i, Vector3.zero);
		}
	}

	void Update () {
		if(!IsMove)
			return;

		line.SetPosition(0, bulletTransform.localPosition);
		// Inner points are spread evenly: with numberPoint 5, points 1 to 3 sit at 0.25, 0.5 and
		// 0.75 of the way, each shifted by up to 0.05 on x and y.
		for (int i = 1; i < numberPoint - 1f;i++) 
		{
			Vector3 pos = Vector3.Lerp(bulletTransform.localPosition, enemy.enmTrans.localPosition, 
									   i / (numberPoint - 1f));
			pos.x += Random.Range(-0.05f, 0.05f);
			pos.y += Random.Range(-0.05f, 0.05f);
			line.SetPosition(i, pos);
		}
		line.SetPosition( (int)numberPoint - 1, enemy.enmTrans.localPosition);

		if(!IsDes) 
		{
			IsDes = true;
			StartCoroutine("DestroyTesla");
		}
	}

	IEnumerator DestroyTesla() 
	{
		yield return new WaitForSeconds(0.15f);
		enemy.UpdateHPTower(tower);
		Explosion(enemy.transform);
	}
}
