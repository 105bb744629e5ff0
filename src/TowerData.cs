/// <summary>
/// Groups an array of saved per-tower stats into a single object.
/// </summary>
public class TowerData
{
    public TowerPref[] tower_power;
}
