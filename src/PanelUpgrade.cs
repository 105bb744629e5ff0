/*
 * Shows the next permanent upgrade for a tower from its saved TowerPref and buys it with coins.
 * Init looks up the pref by towerAnim and hides every star. OnClickUpgrade adds the upgrade's
 * values divided by 100 to the pref, charges coins through SelectionManager, saves through
 * TowerConfig, then refreshes the text and stars. An upgrade count of 3 is treated as the cap
 * everywhere in this panel.
 */
using System;
using UnityEngine;

public class PanelUpgrade : MonoBehaviour
{
    private static PanelUpgrade instance;
    public UISprite avatar;
    public UILabel lbTowerName;
    public UILabel lbDescription;
    public UILabel lbCost;
    public GameObject[] stars;
    private TowerPref towerPref;
    private TowerUpgrade towerUpgrade;

    public static PanelUpgrade Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PanelUpgrade>();
            }

            return instance;
        }
    }

    public TowerAI towerAI { get; set; }

    public void Init(TowerAI towerAI)
    {
        // All stars are hidden first because ShowStar only turns stars on; otherwise stars from a
        // previously shown tower would remain.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
        this.towerAI = towerAI;
        towerPref = TowerConfig.Instance.GetTowerPref(towerAI.towerAnim);
        avatar.spriteName = towerAI.towerAnim;
        if (towerPref.number_upgrade == 3)
        {
            lbDescription.text = "Max Upgrade Tower";
        }
        else
        {
            // The next upgrade is indexed by the count already done, so one upgrade done selects
            // towerUpgrades[1].
            towerUpgrade = towerAI.towerUpgrades[towerPref.number_upgrade];
        }

        lbTowerName.text = towerAI.towerName;
        UpdateText();
        ShowStar();
    }

    public void OnClickUpgrade()
    {
        if (towerPref.number_upgrade == 3)
        {
            return;
        }

        // The saved coin balance is checked; too few coins leaves everything unchanged.
        if (GameSharedPref.GetCoin() < towerUpgrade.cost)
        {
            return;
        }

        towerPref.number_upgrade += 1;
        // Values are divided by 100 and added directly, so an upgrade attack of 10 adds 0.1 to the
        // saved attack.
        towerPref.attack += towerUpgrade.attack/100;
        towerPref.range += towerUpgrade.range/100;
        towerPref.time_attack -= towerUpgrade.timeAttack/100;
        towerPref.time_impact += towerUpgrade.timeImpact/100;

        towerPref.attack = (float)Math.Round(towerPref.attack, 1);
        towerPref.range = (float)Math.Round(towerPref.range, 1);
        towerPref.time_attack = (float)Math.Round(towerPref.time_attack, 1);
        towerPref.time_impact = (float)Math.Round(towerPref.time_impact, 1);

        SelectionManager.Instance.UpdateMoney(-(int)towerUpgrade.cost);
        TowerConfig.Instance.SaveTower();
        UpdateText();
        ShowStar();
    }

    public void UpdateText()
    {
        if (towerPref.number_upgrade == 3)
        {
            lbDescription.text = "Max Upgrade Tower";
            lbCost.text = "";
            ShowStar();
            return;
        }

        // Counts below 3 are used as the index. Counts above 3 fall back to index 2, since 3
        // itself has already returned above.
        towerUpgrade = towerAI.towerUpgrades[towerPref.number_upgrade < 3 ? towerPref.number_upgrade : 2];
        lbCost.text = towerUpgrade.cost + " Coin";
        // The placeholders [a], [r], [ti] and [ta] are replaced with the upgrade's raw numbers.
        lbDescription.text = towerUpgrade.description.Replace("[a]", towerUpgrade.attack.ToString()).Replace("[r]", towerUpgrade.range.ToString()).Replace("[ti]", towerUpgrade.timeImpact.ToString())
            .Replace("[ta]", towerUpgrade.timeAttack.ToString());
    }

    private void ShowStar()
    {
        // Star i stands for upgrade i+1, so stars must hold at least number_upgrade entries.
        for (int i = 0; i < towerPref.number_upgrade; i++)
        {
            stars[i].SetActive(true);
        }
    }

    
}
