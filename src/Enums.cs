/// <summary>
/// Sets of named values for levels, towers, enemies and level items; LevelMode starts at 1, and
/// Walking shares Ground's value, so the two compare equal.
/// </summary>
public enum LevelMode { Easy = 1, Medium = 2, Hard = 3 }

public enum TowerType { Flame, Ice, Toxic, Gas, Laser, Rocket, Tesla }

public enum TowerFeature { SingleTarget, MultiTarget }

public enum EnemyType { Ground, Walking = Ground, Flying }

public enum EnemySoundType { SuperTrooper, TheRunner, JammedJeep, SideHacker, AirPlane }

public enum AnimalType { Bird, ButterFly, Boat, Leaf }

public enum LevelItemEnum { LOCK, PLAY, CLEAR }

public enum EnemyDirection { Up, Right, Left, Down }
