/// <summary>
/// Machine-gun round: one enemy per shot.
/// </summary>
public class BulletMachine : BulletFly {
}
