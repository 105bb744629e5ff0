using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rooster;

/// <summary>
/// Builds the list of owned towers, cheapest first, on the upgrade screen.
/// </summary>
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
        // Sorted by buy cost, so the first icon and the panel shown by default belong to the
        // cheapest owned tower.
        List<TowerAI> listTowers = TowerConfig.Instance.towerList.OrderBy(d => d.buyCost).ToList();
        List<TowerAI> listTowers2 = new List<TowerAI>();
        foreach (TowerAI a in listTowers)
        {
            if (GameSharedPref.IsTowerBuy(a.towerAnim))
            {
                listTowers2.Add(a);
            }
        }

        for (int i = 0; i < listTowers2.Count; i++)
        {
            TowerAI towerAI = listTowers2[i];
            GameObject prefap = NGUITools.AddChild(gridTower.gameObject, towerPrefap.gameObject);
            // The child is named after its cost, zero-padded so the UIGrid's name sort keeps the cost
            // order.
            prefap.name = towerAI.buyCost.ToString("00000");

            TowerIcon towerIcon = prefap.GetComponent<TowerIcon>();
            towerIcon.towerAI = towerAI;
            towerIcon.Init();

            if (i == 0)
            {
                LoadUpgradeInformation(towerAI);
            }
        }

        gridTower.Reposition();
    }

    public void LoadUpgradeInformation(TowerAI towerAI)
    {
        PanelUpgrade.Instance.Init(towerAI);
    }
}
