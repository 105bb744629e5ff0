/*
 * Builds the tower info screen at start: one item per configured tower, ordered by buyCost and
 * laid out by the NGUI grid. It then plays two button sounds half a second apart and shows the
 * banner ad. The exit button and the Escape key both load WorldScene.
 */
using Rooster;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class TowerInfoScene : SingletonGame<TowerInfoScene>
{

    public GameObject towerInfoPref;
    public UIGrid gridMain;

    void Start()
    {
        var towerLists = TowerConfig.Instance.towerList.OrderBy(d=>d.buyCost).ToList();
        foreach (var item in towerLists)
        {
            
            GameObject tw = NGUITools.AddChild(gridMain.gameObject, towerInfoPref);
            TowerInfoItem towerInfoItem = tw.GetComponent<TowerInfoItem>();
            towerInfoItem.SetTowerInfo(item);
        }
        // Runs after all children are added, so the grid lays out the full list at once.
        gridMain.Reposition();

        DOTween.Sequence().AppendInterval(0.05f).AppendCallback(() => {
            SoundManager.Instance.PlaySound("UI_button");
        });

        DOTween.Sequence().AppendInterval(0.55f).AppendCallback(() => {
            SoundManager.Instance.PlaySound("UI_button");
        });
        AdmobManager.Instance.ShowBanner();
    }

    public void OnClickExit()
    {
        SoundManager.Instance.PlaySound("UI_button2");
        Application.LoadLevel("WorldScene");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("WorldScene");
        }
    }
}
