/*
 * A level button on the map. It bobs up and down endlessly, gathers its star children when
 * enabled, and takes its lock, play or clear sprite, number and star count from SetStateLevelItem
 * and saved data. A click saves currentLevel as the current level and opens PanelGameMode at the
 * button's world position.
 */
using System.Collections.Generic;
using UnityEngine;
using Rooster;
using DG.Tweening;

public class UILevelItem : MonoBehaviour {
    private UISprite sprite;
    private UILabel txtNumberLevel;
    private Transform star;
    private UIGrid gridStar;
    private List<GameObject> stars;
    /// <summary>
    /// This is what a click saves. The level argument of SetStateLevelItem does not set it.
    /// </summary>
    public int currentLevel { get; set; }
    void Awake() {
        stars = new List<GameObject>();
        sprite = GetComponent<UISprite>();
        // Moves 4 units up from the Awake position over 1.5 s and back, looping forever (-1 with
        // Yoyo).
        transform.DOLocalMoveY(transform.localPosition.y + 4, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        txtNumberLevel = transform.FindChild("TxtNumberLevel").GetComponent<UILabel>();
    }
    void OnEnable() {
        // Stars start hidden here and are switched on by SetStateLevelItem. Items without a star
        // child skip all star handling.
        star = transform.FindChild("star");
        if (star != null) {
            gridStar = star.GetComponent<UIGrid>();
            foreach (Transform item in star) {
                item.gameObject.SetActive(false);
                stars.Add(item.gameObject);
            }
        }
    }
    public void OnClick() {
        SoundManager.Instance.PlaySound("UI_button2");
        GameSharedPref.SetCurrentLevel(currentLevel);
        PanelGameMode.Instance.Show(transform.position);
    }

    public void SetStateLevelItem(LevelItemEnum type, int level) {
        switch (type) {
            case LevelItemEnum.LOCK:
                sprite.spriteName = "level_item_lock";
                break;
            case LevelItemEnum.PLAY:
                sprite.spriteName = "level_item_play";
                break;
            case LevelItemEnum.CLEAR:
                sprite.spriteName = "level_item_clear";
                break;
        }
        txtNumberLevel.text = level.ToString();
        if (star != null) {
            // Switches on the first count stars in child order, then repositions the grid. For
            // example, 2 saved stars turn on stars[0] and stars[1].
            int count = GameSharedPref.GetStar(level);
            for (int i = 0; i < count; i++) {
                stars[i].SetActive(true);
            }
            gridStar.Reposition();
        }
    }
}
