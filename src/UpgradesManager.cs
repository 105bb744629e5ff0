/*
 * Fills the upgrade screen's grid with one icon per owned tower, ordered by buy price, and opens
 * the details of the cheapest owned tower first. Clicking an icon goes through TowerIcon to
 * LoadUpgradeInformation, which hands the tower to PanelUpgrade.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rooster;

public class UpgradesManager : MonoBehaviour
{
    private static UpgradesManager instance;

    public UIGrid gridTower;

    public TowerIcon towerPrefap;

    public static UpgradesManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UpgradesManager>();
            }

            return instance;
        }
    }

    void Start()
    {
        LoadTowers();
    }

    public void LoadTowers()
    {
        // OrderBy is a stable sort, so towers with equal buy costs keep their config order.
        List<TowerAI> listTowers = TowerConfig.Instance.towerList.OrderBy(d => d.buyCost).ToList();
        List<TowerAI> ownedTowers = new List<TowerAI>();
        foreach (TowerAI a in listTowers)
        {
            if (GameSharedPref.IsTowerBuy(a.towerAnim))
            {
                ownedTowers.Add(a);
            }
        }

        for (int i = 0; i < ownedTowers.Count; i++)
        {
            TowerAI towerAI = ownedTowers[i];
            GameObject item = NGUITools.AddChild(gridTower.gameObject, towerPrefap.gameObject);
            // The child is named after its cost, zero-padded so the UIGrid's name sort keeps the cost
            // order.
            item.name = towerAI.buyCost.ToString("00000");

            TowerIcon towerIcon = item.GetComponent<TowerIcon>();
            towerIcon.towerAI = towerAI;
            towerIcon.Init();

            // The first, cheapest owned tower is shown on open. If no tower is owned, the panel is
            // left untouched.
            if (i == 0)
            {
                LoadUpgradeInformation(towerAI);
            }
        }

        // The layout runs once, after all icons have been added.
        gridTower.Reposition();
    }

    public void LoadUpgradeInformation(TowerAI towerAI)
    {
        PanelUpgrade.Instance.Init(towerAI);
    }
}
