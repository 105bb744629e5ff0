using Rooster;
using System.Linq;
using UnityEngine;

public class TowerInfoScene : SingletonGame<TowerInfoScene>
{

    public GameObject towerInfoPref;
    public UIGrid gridMain;

    void Start()
    {
        // Cheapest tower first, by buyCost.
        var towerLists = TowerConfig.Instance.towerList.OrderBy(d=>d.buyCost).ToList();
        foreach (var item in towerLists)
        {
            
            GameObject tw = NGUITools.AddChild(gridMain.gameObject, towerInfoPref.gameObject);
            TowerInfoItem item1 = tw.GetComponent<TowerInfoItem>();
            item1.SetTowerInfo(item);
        }
        // Called once after all children are added, so the grid lays them out in one pass.
        gridMain.Reposition();

        // UI sounds play at 0.05 s and 0.55 s after the scene starts.
        DG.Tweening.TweenSettingsExtensions.AppendCallback(DG.Tweening.TweenSettingsExtensions.AppendInterval(DG.Tweening.DOTween.Sequence(), 0.05f), () => {
            SoundManager.Instance.PlaySound("UI_button");
        });

        DG.Tweening.TweenSettingsExtensions.AppendCallback(DG.Tweening.TweenSettingsExtensions.AppendInterval(DG.Tweening.DOTween.Sequence(), 0.55f), () => {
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
        // Escape, which is the Android back key, leaves without the button sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("WorldScene");
        }
    }
}
