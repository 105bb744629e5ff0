/// <summary>
/// One of the two rounds TowerReaper fires together: each keeps its barrel's 0.1-unit side offset
/// all the way to the enemy.
/// </summary>
public class BulletReaper : BulletFly {
	public void Move (bool left) {
		offset.x = left ? -0.1f : 0.1f;
		Move();
	}
}
