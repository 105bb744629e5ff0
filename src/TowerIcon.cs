/*
 * A grid icon that shows a tower's image and, when clicked, opens that tower's upgrade details.
 */
using UnityEngine;
using Rooster;

public class TowerIcon : MonoBehaviour
{
    UISprite sprite;

    public TowerAI towerAI { get; set; }
    // Use this for initialization
    void OnEnable()
    {
        // The sprite is fetched on enable, so Init only works after the object has been enabled.
        sprite = GetComponent<UISprite>();
    }

    public void Init()
    {
        sprite.spriteName = towerAI.iconImage;
    }

    public void OnClick()
    {
        UpgradesManager.Instance.LoadUpgradeInformation(towerAI);
    }
}
