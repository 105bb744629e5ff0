/*
 * Shared constants for difficulty modes, scene and music names, coin rewards and level and star
 * limits.
 */
using UnityEngine;

public class Constants
{
    /// <summary>
    /// Modes run from 1 to 3; Enemy subtracts one to index its per-mode points array, so mode 3
    /// reads points[2].
    /// </summary>
    public const int MODE_CASULE = 1;
    public const int MODE_TOUGH = 2;
    public const int MODE_HEROIC = 3;

    public const string GAME_SCENE = "GameScene";
    public const string UPGRADE_SCENE = "UpgradeScene";
    public const string WORLD_SCENE = "WorldScene";
    public const string SHOP_SCENE = "ShopScene";
    public const string PACKAGE_NAME = "com.lorlelin.towerdefense.td2";

    //current version
    public const int VERSION = 8;
    public const string HOME_MUSIC = "home_music";
    public const string MAP1_MUSIC = "t_1";
    public const string MAP2_MUSIC = "t_2";

    public const int COIN_PUSH_NOTIFICATION = 1000;
    public const int COIN_INVITE_FRIENDS = 500;

    public const string EASY_MODE = "Easy";
    public const string MEDIUM_MODE = "Medium";
    public const string HARD_MODE = "Hard";
    public const int MAX_STAR = 120;
    public const int MAX_LEVEL = 40;
}
