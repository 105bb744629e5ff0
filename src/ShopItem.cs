/*
 * A coin-pack button in the shop. Awake fills its labels from the child objects TxtMoney and
 * TxtCost. A click starts a store purchase for sku, and on success it reports the event, credits
 * cost coins, refreshes the shop balance and confirms; otherwise it shows a failure popup.
 */
using Rooster;
using UnityEngine;

public class ShopItem : MonoBehaviour {
    private UILabel txtMoney;
    private UILabel txtCost;
    public string sku;
    public float money;
    public int cost;
    void Awake() {
        txtMoney = transform.FindChild("TxtMoney").GetComponent<UILabel>();
        txtCost = transform.FindChild("TxtCost").GetComponent<UILabel>();
        // money is the shown price and cost the number of coins credited, as the purchase callback
        // uses them.
        txtMoney.text = money + "$";
        txtCost.text = cost.ToString();
    }
    public void OnClick() {
        SoundManager.Instance.PlaySound("UI_button2");

        Singleton<InAppManager>.Instance.PurchaseProduct(sku, (PurchaseCallBack purchase) => {
            if (purchase.success) {
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.InAppSuccess, "Success | SKU : " + sku + " | Money : " + money + " | Coin : " + cost);
                // Passes the coin amount to SetCoin, the same way SelectionManager passes a coin
                // change.
                GameSharedPref.SetCoin(cost);
                ShopManager.Instance.UpdateMoney();
                PopupConfirm.Instance.Show("Success", "You receive " + cost + " coins", null);
            }
            else {
                PopupConfirm.Instance.Show("Failed", "Purchase Failed!", null);
            }
        });
    }
}
