/*
 * Builds the achievement screen. It creates one AchievementItem per entry of AchivementManager's
 * list and lays them out in gridMain. It also keeps the coin label current and offers exits back
 * to WorldScene.
 */
using System.Collections.Generic;
using Rooster;
using UnityEngine;
using DG.Tweening;

public class AchievementSceneManager : SingletonGame<AchievementSceneManager>
{
    public AchievementItem itemPref;
    public UIGrid gridMain;
    public UILabel txtMoney;

    void Start()
    {
        var dataManager = SingletonGame<AchivementManager>.Instance;

        List<AchivementGame> achieList = dataManager.achieList;
        // Reverse works in place on the manager's list, so the static flag keeps it from flipping
        // back on each later visit to this scene.
        if (!isReverse)
        {
            achieList.Reverse();
            isReverse = true;
        }
        // Items are named 99, 98, 97 and so on in list order; SetAchievement may then rename
        // claimable or claimed rows.
        int gameObjectNumber = 100;
        foreach (var achie in achieList)
        {
            var item = NGUITools.AddChild(gridMain.gameObject, itemPref.gameObject);
            gameObjectNumber--;
            item.name = gameObjectNumber.ToString();
            var achieItem = item.GetComponent<AchievementItem>();
            achieItem.SetAchievement(achie);
        }
        gridMain.Reposition();

        UpdateCoin();
		
		// Plays the button sound twice, at 0.05 s and 0.55 s after start.
		DOTween.Sequence().AppendInterval(0.05f).AppendCallback(() =>
		{
			 SoundManager.Instance.PlaySound("UI_button");
		});
		
		DOTween.Sequence().AppendInterval(0.55f).AppendCallback(() =>
		{
			 SoundManager.Instance.PlaySound("UI_button");
		});
    }

    static bool isReverse;

    public void OnClickExit()
    {
        SoundManager.Instance.PlaySound("UI_button2");
        Application.LoadLevel("WorldScene");
    }

	public void OnClickShowAchievement()
	{
        SoundManager.Instance.PlaySound("UI_button2");
		SingletonGame<GPSManager>.Instance.ShowAchievementUI();
	}

    public void UpdateCoin()
    {
        txtMoney.text = GameSharedPref.GetCoin() + "$";
    }

    void Update()
    {
        // Escape leaves like OnClickExit but without its sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("WorldScene");
        }
    }
}
