/*
 * Handles one equipped-tower slot on the selection screen. Put fills the slot from a TowerAI,
 * saves the selection, scales the icon and cost in, and regrids. Clicking a filled slot unsaves
 * the tower and scales the icon out. Only when that tween completes is the icon hidden, the grid
 * redone and the light on the matching catalog item cleared.
 */
using UnityEngine;
using Rooster;
using DG.Tweening;

public class SelectionItem : MonoBehaviour {
    public UISprite iconSprite;
    public UILabel txtCost;
    private void OnClick() {
        SoundManager.Instance.PlaySound("UI_button2");
        // Removal is refused while only one slot is filled, so at least one tower stays equipped.
        if (SelectionManager.Instance.CantRemove())
            return;
        if (iconSprite.gameObject.activeSelf && HasPut) {
            // Cleared at once rather than after the tween, so CantRemove and the free-slot search
            // in EquipTower treat the slot as empty right away.
            HasPut = false;

            GameSharedPref.RemoveTowerSelection(towerAI.towerAnim);
            txtCost.gameObject.SetActive(false);
            iconSprite.transform.DOScale(0, 0.4f).SetEase(Ease.OutCirc).OnComplete(() => {
                gameObject.name = "z";
                SelectionManager.Instance.ResetPositionPutTower();
                iconSprite.gameObject.SetActive(false);
                TowerSelectionItem item = SelectionManager.Instance.GetTowerSelectionItem(towerAI.towerAnim);
                item.ResetLightSelect();
            });
        }
    }
    public TowerAI towerAI { get; set; }
    public bool HasPut { get; set; }

    public void Put(TowerAI towerAI) {
        txtCost.gameObject.SetActive(true);
        iconSprite.gameObject.SetActive(true);
        this.towerAI = towerAI;
        HasPut = true;
        iconSprite.spriteName = towerAI.towerAnim;
        GameSharedPref.SetTowerSelection(towerAI.towerAnim);
        gameObject.name = towerAI.iconImage.ToString();

        // Both icon and cost start at scale zero and grow to full size over 0.4 s.
        iconSprite.transform.localScale = Vector3.zero;
        iconSprite.transform.DOScale(1, 0.4f).SetEase(Ease.OutCirc);
        txtCost.transform.localScale = Vector3.zero;
        txtCost.transform.DOScale(1, 0.4f).SetEase(Ease.OutCirc);

        SelectionManager.Instance.ResetPositionPutTower();
        txtCost.text = towerAI.cost + "$";
    }
}
