/// <summary>
/// Missile: one enemy per shot; TowerMissble shows it 0.018 s after launch.
/// </summary>
public class BulletMissble : BulletFly {
}
