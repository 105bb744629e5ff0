/// <summary>
/// Rocket: its impact hurts every enemy within 0.5 units (area target) with the rocket blast sound.
/// </summary>
public class BulletRocket : BulletFly {
	protected override void Hit () {
		TowerSound.Instance.PlayExplosionRocket();
		HitArea(0.5f);
	}
}
