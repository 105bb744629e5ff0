/*
 * Holds the configured towers and their saved stats. If no TowerData is stored, Awake builds one
 * TowerPref per towerList entry from its base stats and saves it. If data is stored, it appends
 * entries for configured towers that lack one and saves again. The other methods look up stats by
 * name and map the saved selection back to TowerAI objects, and SaveTower writes towerData back
 * after changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TowerConfig : MonoBehaviour {
    private static TowerConfig instance;
    public List<TowerAI> towerList;
    public List<TowerItem> towerItemList;
    public static TowerConfig Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<TowerConfig>();
                // The first access both finds the object and keeps it alive across scene loads.
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
    public TowerData towerData { get; set; }
    public void Init() {
    }

    void Awake() {
        // towerData is set only in this method, so GetTowerPref and SaveTower depend on Awake
        // having run.
        if (GameSharedPref.GetTowerData() == null) {
            List<TowerPref> list = new List<TowerPref>();
            foreach (var item in towerList) {
                TowerPref towerPref = new TowerPref() {
                    name = item.towerAnim,
                    attack = item.attack,
                    range = item.range,
                    time_attack = item.timeAttack,
                    time_impact = item.timeImpact,
                    cost = item.cost,
                    time_create = 0f,
                    @yield = 0,
                };
                // Every new entry is named by towerAnim, with time_create and yield starting at
                // zero.
                list.Add(towerPref);
            }
            towerData = new TowerData();
            towerData.tower_power = list.ToArray();
            // The whole TowerData is serialized with LevelLoader.ExportDataString and stored as
            // one value.
            GameSharedPref.SaveTower(LevelLoader.ExportDataString(towerData));
        }
        else {
            towerData
                = GameSharedPref.GetTowerData();
            List<TowerAI> listTowerAI = new List<TowerAI>();
            // Only when a configured tower has no saved entry are the missing ones appended;
            // towers removed from the config stay saved.
            if (towerList.Any(d => GetTowerPref(d.towerAnim) == null)) {
                foreach (var item in towerList) {
                    foreach (var savedPref in towerData.tower_power) {
                        TowerPref towerPref = towerData.tower_power.SingleOrDefault(d => d.name == item.towerAnim);
                        if (towerPref == null) {
                            listTowerAI.Add(item);
                            break;
                        }
                    }
                }
                foreach (var item in listTowerAI) {
                    TowerPref towerPref = new TowerPref() {
                        name = item.towerAnim,
                        attack = item.attack,
                        range = item.range,
                        time_attack = item.timeAttack,
                        time_impact = item.timeImpact,
                        cost = item.cost,
                        time_create = 0f,
                        @yield = 0,
                    };
                    // Arrays cannot grow, so each missing tower copies the array into a list and
                    // back. Two missing towers added to 5 saved entries give 7.
                    var list = towerData.tower_power.ToList();
                    list.Add(towerPref);
                    towerData.tower_power = list.ToArray();
                }
                // Saved once, after all missing towers have been added.
                GameSharedPref.SaveTower(LevelLoader.ExportDataString(towerData));
            }
        }
    }

    public TowerPref GetTowerPref(string towerName) {
        // Matches on name, which holds the tower's towerAnim. Returns null when there is no entry.
        return towerData.tower_power.SingleOrDefault(d => d.name == towerName);
    }

    public List<TowerAI> GetListSelectionTowerAI() {
        // Keeps the saved order. A saved name with no matching tower puts null into the result.
        List<string> list = GameSharedPref.GetTowerSelectionList();
        List<TowerAI> towerAI = new List<TowerAI>();
        for (int i = 0; i < list.Count; i++) {
            var tower = list[i];
            TowerAI item = towerList.SingleOrDefault(d => d.towerAnim == tower);
            towerAI.Add(item);
        }
        return towerAI;
    }

    public bool IsTowerHasPut(string towerAnim) {
        // True when the saved selection list contains towerAnim.
        if (GameSharedPref.GetTowerSelectionList().SingleOrDefault(d => d == towerAnim) == null)
            return false;
        return true;
    }

    public TowerItem GetTowerItemByName(string towerName) {
        // Matches each TowerItem by its tower's towerAnim.
        return towerItemList.SingleOrDefault(d => d.tower.towerAnim == towerName);
    }

    public void SaveTower() {
        GameSharedPref.SaveTower(LevelLoader.ExportDataString(towerData));
    }
}
