/*
 * Controls the shop screen. Awake shows the saved coin balance and schedules two button sounds, at
 * 0.05 s and 0.55 s. ShopItem calls UpdateMoney after a successful purchase, and the back button
 * loads UpgradeScene.
 */
using Rooster;
using UnityEngine;
using DG.Tweening;
public class ShopManager : SingletonGame<ShopManager> {
    public UILabel txtMoney;
    void Awake() {
        txtMoney.text = GameSharedPref.GetCoin() + "$";
        DOTween.Sequence().AppendInterval(0.05f).AppendCallback(() => {
            SoundManager.Instance.PlaySound("UI_button");
        });
        DOTween.Sequence().AppendInterval(0.55f).AppendCallback(() => {
            SoundManager.Instance.PlaySound("UI_button");
        });
    }

    public void OnClickBackToSelectionScene() {
        SoundManager.Instance.PlaySound("UI_button2");
        Application.LoadLevel("UpgradeScene");
    }

    public void OnFinish() {

    }

    public void UpdateMoney() {
        txtMoney.text = GameSharedPref.GetCoin() + "$";
    }
}
