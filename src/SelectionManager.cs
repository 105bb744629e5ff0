/*
 * Builds the tower selection screen on Start. It shows the coin balance, adds one
 * TowerSelectionItem per configured tower (sorted by buyCost) under gridTower, and fills the fixed
 * SelectionItem slots from the saved selection, also sorted by buyCost. It then hides the tutorial
 * if it is no longer pending and shows the banner ad. Items call back into it to look up slots and
 * catalog entries and to change coins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SelectionManager : MonoBehaviour {
    private static SelectionManager instance;
    public UIGrid gridTower;
    public UIGrid gridPutTower;
    public TowerSelectionItem towerPrefap;
    public List<SelectionItem> selectionItemList;
    public static SelectionManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<SelectionManager>();
            }
            return instance;
        }
    }
    public List<TowerSelectionItem> towerSelectList { get; set; }
    public Transform selectParent;
    public UILabel txtMoney;
    public GameObject tutorial;
    void Start() {
        // Must exist before LoadTowers adds items to it.
        towerSelectList = new List<TowerSelectionItem>();
        txtMoney.text = GameSharedPref.GetCoin() + "$";
        LoadTowers();
        LoadSelectionPut();
        if (!GameSharedPref.IsTutorial()) {
            tutorial.SetActive(false);
        }
        Rooster.Singleton<Rooster.AdmobManager>.Instance.ShowBanner();
    }

    public void OnClickSkipTutorial() {
        GameSharedPref.SetTutorial();
        tutorial.SetActive(false);
    }

    /// <summary>
    /// money goes straight to SetCoin as a change, not a total. Buying a tower with buyCost 200
    /// passes -200, and the label then shows the stored balance.
    /// </summary>
    public void UpdateMoney(int money) {
        GameSharedPref.SetCoin(money);
        txtMoney.text = GameSharedPref.GetCoin() + "$";
    }

    public void LoadTowers() {
        List<TowerAI> list = TowerConfig.Instance.towerList.OrderBy(d => d.buyCost).ToList();
        for (int i = 0; i < list.Count; i++) {
            TowerAI towerAI = list[i];
            GameObject item = NGUITools.AddChild(gridTower.gameObject, towerPrefap.gameObject);
            var ts = item.GetComponent<TowerSelectionItem>();
            // Names follow the sorted order: 0tower, 1tower and so on.
            item.name = i + "tower";
            ts.towerAI = towerAI;
            ts.Init();
            towerSelectList.Add(ts);
        }
        gridTower.Reposition();
    }

    public void LoadSelectionPut() {
        List<TowerAI> towers = TowerConfig.Instance.GetListSelectionTowerAI().OrderBy(d => d.buyCost).ToList();
        for (int i = 0; i < towers.Count; i++) {
            TowerAI towerAI = towers[i];
            // Each saved tower takes the first empty slot. Saved towers beyond the number of slots
            // are skipped.
            var item = selectionItemList.FirstOrDefault(d => d.HasPut == false);
            if (item != null)
                item.Put(towerAI);
        }
    }

    public bool CantRemove() {
        // True only when exactly one slot is filled. With zero or several filled it returns false.
        int count = selectionItemList.Count(d => d.HasPut == true);
        if (count == 1)
            return true;
        return false;
    }

    public void ResetPositionPutTower() {
        gridPutTower.Reposition();
    }

    public TowerSelectionItem GetTowerSelectionItem(string towerAnim) {
        // Returns null when no catalog item has this towerAnim.
        return towerSelectList.SingleOrDefault(d => d.towerAI.towerAnim == towerAnim);
    }
}
