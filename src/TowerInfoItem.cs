/*
 * Fills one row of the tower info screen from a tower's stats, tinting values with NGUI colour
 * tags. The range label adds a targeting note chosen from towerFeature and towerType. The attack
 * and slow rows are hidden when their value is zero.
 */
using UnityEngine;

public class TowerInfoItem : MonoBehaviour
{

    public UISprite iconTower;
    public UILabel txtTowerName;
    public UILabel txtAttack;
    public UILabel txtRange;
    public UILabel txtTimeAttack;
    public UILabel txtTimeImpact;
    public UILabel txtUpgrade1;
    public UILabel txtCost;

    TowerAI towerAI;

    public void SetTowerInfo(TowerAI towerAI)
    {
        this.towerAI = towerAI;

        // Upgrade price is half the cost plus 12 percent of it, floored: a cost of 100 gives 50 +
        // 12 = 62.
        int towerUpgradeCost = Mathf.FloorToInt(towerAI.cost / 2 + towerAI.cost * 0.12f);

        iconTower.spriteName = towerAI.towerAnim;
        txtTowerName.text = towerAI.towerName;
        txtAttack.text = "Attack : [00FFFFFF]" + towerAI.attack + " DMG[-]";

        string textRange = string.Empty;
        // Laser and Rocket single-target towers are described as area targets; any other
        // single-target tower is described as a single target.
        if (towerAI.towerFeature == TowerFeature.SingleTarget)
        {
            if (towerAI.towerType == TowerType.Laser || towerAI.towerType == TowerType.Rocket)
            {
                textRange = "area target";
            }
            else
            {
                textRange = "single target";
            }
        }
        else if (towerAI.towerFeature == TowerFeature.MultiTarget)
        {
            textRange = "around target";
        }
        txtRange.text = "Range : [00FFFFFF]" + towerAI.range + " tiles[-], " + textRange;

        txtTimeAttack.text = "Time Attack : [00FFFFFF]" + towerAI.timeAttack+" seconds[-]";
        txtTimeImpact.text = "Slow : [00FFFFFF]" + towerAI.timeImpact + " seconds[-]";
        txtCost.text = "Cost : [00FFFFFF]" + towerAI.cost+"$[-], upgrade : [00FFFFFF]"+towerUpgradeCost+ "$[-]";
        // Reads the first upgrade, so towerUpgrades must hold at least one entry.
        txtUpgrade1.text = "Upgrade tower : " + this.GetString(towerAI.towerUpgrades[0]);

        if (towerAI.attack == 0)
        {
            txtAttack.gameObject.SetActive(false);
        }

        if (towerAI.timeImpact == 0)
        {
            txtTimeImpact.gameObject.SetActive(false);
        }
    }

    private string GetString(TowerUpgrade towerUpgrade)
    {
        // Replaces the [a] and [ti] placeholders in the description with the upgrade's attack and
        // timeImpact.
        return towerUpgrade.description.Replace("[a]", towerUpgrade.attack.ToString()).Replace("[ti]", towerUpgrade.timeImpact.ToString());
    }

}
