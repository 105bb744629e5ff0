/*
 * Sets up the level-select map scene. On first launch it seeds defaults, then it initialises the
 * tween libraries and tower config and sets the menu game state. Start shows one cleared item per
 * finished level plus the next playable one, scrolls the grid once ten levels are cleared, and
 * destroys a duplicate billing event manager. Buttons open popups or load other scenes. Escape
 * asks for the same exit confirmation as the exit button. A badge counts achievements that are
 * complete but not yet marked passed.
 */
using DG.Tweening;
using Holoville.HOTween;
using Rooster;
using System;
using System.Linq;
using UnityEngine;

public class UIMapManager : SingletonGame<UIMapManager>
{
    public System.Collections.Generic.List<UILevelItem> levelItems;

    public bool clearData;

    public UIGrid gridMap;

    public GameObject noticeObj;

    public UILabel txtNotification;

    private void Awake()
    {
        // reset all data
        if (clearData)
            PlayerPrefs.DeleteAll();

        // set default data
        if (GameSharedPref.IsFirst())
        {
            // First-launch defaults are 500 coins, with the machine tower both bought and
            // selected.
            GameSharedPref.SetCoin(500);
            GameSharedPref.SetTowerBuy("TowerMachine");
            GameSharedPref.SetTowerSelection("TowerMachine");
            SoundManager.Instance.SoundOn();
            SoundManager.Instance.MusicOn();
            SettingManager.Instance.SetGrid(SettingManager.DRAG_GRID);
            SettingManager.Instance.SetVibrate(0);
            // The first-run flag is written last, so the defaults above are applied only once.
            GameSharedPref.SetFirst();
        }

        // fix warning when use DoTween
        DOTween.Init(true, true);
        HOTween.Init(true, true, true);

        // Init data config towers
        TowerConfig.Instance.Init();

        // set state for game context
        GameContext.Instance.SetGameState(GameContext.MENU_GAME);
        GameContext.Instance.SetEndGame(false);

        // analytic
        GoogleAnalyticManager.Instance.Init();
        // The achievement badge is refreshed 0.1 s later through a tween sequence rather than
        // directly in Awake.
        DOTween.Sequence().AppendInterval(0.1f).AppendCallback(delegate
        {
            SingletonGame<UIMapManager>.Instance.UpdateAchievement();
        });
        GameSharedPref.SaveTotalStar();
    }

    private void Start()
    {
        SoundManager.Instance.PlayMusic("home_music");
        // Items 0 to max-1 are marked cleared, and item i shows level i+1. For example, with max
        // 3, items 0 to 2 are cleared and item 3 becomes playable as level 4.
        for (var i = 0; i < GameSharedPref.GetMaxLevel(); i++)
        {
            levelItems[i].gameObject.SetActive(true);
            levelItems[i].currentLevel = i + 1;
            levelItems[i].SetStateLevelItem(LevelItemEnum.CLEAR, i + 1);
        }

        // This index requires levelItems to hold at least max+1 entries.
        levelItems[GameSharedPref.GetMaxLevel()].gameObject.SetActive(true);
        levelItems[GameSharedPref.GetMaxLevel()].currentLevel = GameSharedPref.GetMaxLevel() + 1;
        levelItems[GameSharedPref.GetMaxLevel()].SetStateLevelItem(LevelItemEnum.PLAY, GameSharedPref.GetMaxLevel() + 1);

        OpenIABEventManager[] listIabManager = FindObjectsOfType<OpenIABEventManager>();
        // When more than one manager exists, only the one at index 1 is destroyed.
        if(listIabManager.Length > 1)
        {
            Destroy(listIabManager[1].gameObject);
        }

        if (GameSharedPref.GetMaxLevel() >= 10)
        {
            // The grid is shifted by the negative x of the playable item, which moves that item
            // toward x 0.
            gridMap.transform.position = new Vector3(-levelItems[GameSharedPref.GetMaxLevel()].transform.position.x, gridMap.transform.position.y, 0);
        }

        // show ADS
        AdmobManager.Instance.HideBanner();
        BPUtils.FindOrLoadResource<CrossAdsManager>("CrossAdsManager");
    }

    public void OnClickButtonSetting()
    {
        PopupSettings.Instance.Show();
    }

    public void OnClickExit()
    {
        PopupConfirm.Instance.Show("Exit Game", "Are you sure exit game?", delegate
        {
            Application.Quit();
        });
    }

    public void OnClickFacebook()
    {
        FBManager.Instance.InviteFriend();
    }

    public void OnClickAchievement()
    {
        Application.LoadLevel("AchievementScene");
    }

    public void OnClickTowerInfo()
    {
        Application.LoadLevel("TowerInfoScene");
    }

    public void UpdateAchievement()
    {

        // Counts achievements whose progress has reached its maximum and that IsPassed does not
        // report as passed; zero hides the badge.
        int total = SingletonGame<AchivementManager>.Instance.achieList.Count(d => d.currentNumber >= d.maxNumber && !SingletonGame<AchivementManager>.Instance.IsPassed(d.title, d.id));
        if (total == 0)
        {
            noticeObj.SetActive(false);
        }
        else
        {
            noticeObj.SetActive(true);
            txtNotification.text = total.ToString();
        }
    }

    public void OnClickLeaderBoard()
    {
        SoundManager.Instance.PlaySound("UI_button2");
        GPSManager.Instance.AuthenticateAndShowLeaderBoard();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PopupConfirm.Instance.Show("Exit Game", "Are you sure exit game?", delegate
            {
                Application.Quit();
            });
        }
    }
}
