/*
 * Holds global game flags in a lazily located singleton: menu or main state, end and pause flags,
 * shown-once flags and an ad configuration. The Instance getter searches the scene only while
 * nothing is cached, and gives null if no GameContext exists.
 */
using UnityEngine;
using PathologicalGames;

public class GameContext : MonoBehaviour {
    private static GameContext instance;

    public static GameContext Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameContext>();
            }
            return instance;
        }
    }

    public int gameState;
    public const int MENU_GAME = 0;
    public const int MAIN_GAME = 1;

    public bool isEndGame { get; set; }
    public bool isPauseGame { get; set; }
    public CrossAdsConfig crossAdConfig { get; set; }
    public bool HasShowUpgradeVersion { get; set; }
    public bool HasShowGameAdInter { get; set; }

    public bool IsGooglePlus()
    {
        // With no configuration set, a default CrossAdsConfig is created and kept, so later calls
        // read the same default flags.
        if(crossAdConfig == null)
        {
            crossAdConfig = new CrossAdsConfig();
            return crossAdConfig.googlePlus;
        } else
        {
            return crossAdConfig.googlePlus;
        }
    }

    public bool IsAdmobInRestartGame()
    {
        if (crossAdConfig == null)
        {
            crossAdConfig = new CrossAdsConfig();
            return crossAdConfig.admobInRestartGame;
        }
        else
        {
            return crossAdConfig.admobInRestartGame;
        }
    }

    /// <summary>
    /// 0 is menu and 1 is main game; any other value makes both IsMenuGame and IsMainGame false.
    /// </summary>
    public void SetGameState (int state) {
        gameState = state;
    }
    
    public void SetEndGame (bool endGame) {
        isEndGame = endGame;
    }
    
    public bool IsMenuGame {
        get {
            return gameState == MENU_GAME;
        }
    }
    
    public bool IsMainGame {
        get {
            return gameState == MAIN_GAME;
        }
    }

}
