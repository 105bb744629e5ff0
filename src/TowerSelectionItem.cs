/*
 * One catalog entry on the selection screen. SelectionManager.LoadTowers sets towerAI and then
 * calls Init. Init fills the texts and picks unlocked or locked artwork. Clicking the icon of a
 * bought tower equips it into the first free SelectionItem slot. The buy button spends coins,
 * unlocks the tower and then tries to equip it without a warning. lightSelect marks an equipped
 * tower, and SelectionItem clears it when the slot is emptied.
 */
using Rooster;
using UnityEngine;
using System.Linq;

public class TowerSelectionItem : MonoBehaviour {
    public UILabel txtName;
    public UILabel txtDescription;
    public UILabel txtCost;
    public UILabel txtCostBuy;
    public UISprite icon;
    public GameObject buttonBuy;
    public UISprite khungicon;
    public UISprite lightSelect;
    public TowerAI towerAI {
        get;
        set;
    }

    public void Init() {
        txtName.text = towerAI.towerName;
        txtDescription.text = towerAI.description;
        // buyCost is the unlock price. cost is the price that SelectionItem also shows in the
        // slot.
        txtCost.text = towerAI.buyCost + "$";
        txtCostBuy.text = towerAI.cost + "$";
        if (GameSharedPref.IsTowerBuy(towerAI.towerAnim)) {
            icon.spriteName = towerAI.towerAnim;
            buttonBuy.SetActive(false);
            khungicon.spriteName = "khung_icon_tower";
            // The light is on only for a bought tower that is in the saved selection.
            if (TowerConfig.Instance.IsTowerHasPut(towerAI.towerAnim)) {
                lightSelect.gameObject.SetActive(true);
            }
        }
        else {
            icon.spriteName = towerAI.towerAnim + "_disabled";
            khungicon.spriteName = "khung_icon_tower _lock";
        }
    }

    public void OnIconClick() {
        SoundManager.Instance.PlaySound("UI_button2");
        if (!GameSharedPref.IsTowerBuy(towerAI.towerAnim))
            return;
        EquipTower(true);
    }

    private void EquipTower(bool showWarning) {
        // If a slot already holds this towerAnim, the warning shows whatever showWarning says.
        // Only an unequipped tower looks for the first free slot.
        SelectionItem item = SelectionManager.Instance.selectionItemList.SingleOrDefault(d => d.HasPut && d.towerAI.towerAnim == towerAI.towerAnim);

        if (item == null) {
            SelectionItem freeItem = SelectionManager.Instance.selectionItemList.FirstOrDefault(d => d.HasPut == false);
            if (freeItem != null) {
                // The light and Put are set together, so catalog and slot stay in step.
                lightSelect.gameObject.SetActive(true);
                freeItem.Put(towerAI);
                if (towerAI.towerType == TowerType.Tesla)
                    SingletonGame<AchivementManager>.Instance.AddObjectAndCheck("equip_tesla");
                else if (towerAI.towerType == TowerType.Laser)
                    SingletonGame<AchivementManager>.Instance.AddObjectAndCheck("equip_laser");
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.EquipTower, "Equip Tower : " + towerAI.towerName);
            }
            else if (showWarning) {
                // Reached only from the icon click. After a purchase, a full set of slots leaves
                // the new tower bought but unequipped, with no popup.
                PopupConfirm.Instance.Show("Warning", "You're full unequip some towers.", () => {
                });
            }
        }
        else {
            PopupConfirm.Instance.Show("Warning", "That Weapon is equipped already.", () => {
            });
        }
    }

    public void OnButtonBuyClick() {
        SoundManager.Instance.PlaySound("UI_button2");
        // With 150 coins and buyCost 200 the shop scene opens instead. With 250 coins the tower is
        // bought and 50 remain.
        if (GameSharedPref.GetCoin() >= towerAI.buyCost) {
            GameSharedPref.SetTowerBuy(towerAI.towerAnim);
            buttonBuy.SetActive(false);
            khungicon.spriteName = "khung_icon_tower";
            icon.spriteName = towerAI.towerAnim;
            // buyCost is cast to int and negated, because UpdateMoney passes a coin change to
            // SetCoin.
            SelectionManager.Instance.UpdateMoney((int)-towerAI.buyCost);
            SingletonGame<AchivementManager>.Instance.AddObjectAndCheck("buy_towers");
            // The reported max level is one above the stored value.
            GoogleAnalyticManager.Instance.ReportEvent(EventCategory.BuyTower, "Buy Tower : " + towerAI.towerName + " | Coin : " + GameSharedPref.GetCoin() + " | Max level : " + (GameSharedPref.GetMaxLevel() + 1));

            EquipTower(false);
        }
        else {
            Application.LoadLevel("ShopScene");
        }
    }

    public void ResetLightSelect() {
        lightSelect.gameObject.SetActive(false);
    }
}
