/// <summary>
/// Laser shot: its impact hurts every enemy within 0.5 units (area target).
/// </summary>
public class BulletLaser : BulletFly {
	protected override void Hit () {
		HitArea(0.5f);
	}
}
