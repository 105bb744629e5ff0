/*
 * Shows a tower's range circle with sell and upgrade buttons beside it, prices those two actions
 * from the tower's cost and upgrade count, and applies them. SetClick works as a toggle. Its first
 * call places the circle on the tower, scales it to rangePool and shows the buttons. A second
 * call, or a click on the circle itself, runs RemoveParent, which puts everything back at the
 * positions saved in Awake. An upgrade adds percentages of the tower's base stats to its pool
 * stats and takes the price out of GameManager's costGame. SetParent attaches the circle to a
 * tower with the buttons hidden, and the two colour methods tint it red or green.
 */
using UnityEngine;
using Rooster;

public class CircleTool : MonoBehaviour
{
    private static CircleTool instance;
    private Transform trans;
    private Vector3 posCurrent;
    private Vector3 posCurrentUpgrade;
    private Vector3 posCurrentSell;
    private Vector3 scaleRange;
    public tk2dButton btnUpgrade;
    public tk2dButton btnSell;
    public Transform left;
    public Transform right;
    private TowerAI towerAI;
    private tk2dSprite spriteMain;
    public tk2dTextMesh txtCoinUpgrade;
    public tk2dTextMesh txtCoinSell;
    tk2dSprite btnUpgradeSprite;
    private bool IsShow;
    private int costSell;
    private int costUpgrade;
    private Vector3 leftPos;
    private Vector3 rightPos;

    public static CircleTool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CircleTool>();
            }

            return instance;
        }
    }

    void Awake()
    {
        trans = transform;
        // These home positions are the ones RemoveParent restores.
        posCurrent = trans.position;
        posCurrentUpgrade = btnUpgrade.transform.position;
        posCurrentSell = btnSell.transform.position;

        btnUpgrade.RegisterButtonListener(OnClickUpgrade);
        btnSell.RegisterButtonListener(OnClickSell);
        spriteMain = GetComponent<tk2dSprite>();
        btnUpgradeSprite = btnUpgrade.GetComponent<tk2dSprite>();
    }

    public void SetParent(Transform towerParent)
    {
        trans.parent = towerParent;
        trans.localPosition = Vector3.zero;
        // The scale is uniform and equal to rangePool, so a range of 2.5 gives a localScale of
        // (2.5, 2.5, 2.5).
        scaleRange.x = towerParent.GetComponent<TowerAI>().rangePool;
        scaleRange.y = scaleRange.x;
        scaleRange.z = scaleRange.x;
        trans.localScale = scaleRange;
        // Both buttons are hidden here, so only the circle is shown on the tower.
        btnUpgrade.gameObject.SetActive(false);
        btnSell.gameObject.SetActive(false);
    }

    public void SetClick(TowerAI towerParent)
    {
        // Because this is a toggle, a call while the tool is shown closes it, even if the call
        // comes from a different tower.
        if (IsShow)
        {
            RemoveParent();
            return;
        }

        ColorMerge();
        btnUpgrade.gameObject.SetActive(true);
        btnSell.gameObject.SetActive(true);
        trans.position = towerParent.transform.position;
        scaleRange.x = towerParent.rangePool;
        scaleRange.y = scaleRange.x;
        scaleRange.z = scaleRange.x;
        trans.localScale = scaleRange;

        // Sell goes one unit left of the tower and upgrade one unit right, with z forced to 0.
        leftPos.x = towerParent.transform.position.x - 1f;
        leftPos.y = towerParent.transform.position.y;
        leftPos.z = 0;
        rightPos.x = towerParent.transform.position.x + 1f;
        rightPos.y = towerParent.transform.position.y;
        rightPos.z = 0;
        left.position = leftPos;
        right.position = rightPos;
        btnSell.transform.position = left.position;
        btnUpgrade.transform.position = right.position;
        towerAI = towerParent;
        IsShow = true;
        // The sell price is 60% of cost, raised by half of cost for each upgrade done. For
        // example, cost 100 with 2 upgrades gives 100*(1+1)*0.6 = 120.
        costSell = Mathf.RoundToInt(towerAI.cost*(towerAI.numberUpgrade/2f + 1)*0.6f);
        txtCoinSell.text = costSell + "$";
        // The upgrade price is floor(62% of cost) and does not depend on the upgrade count: cost
        // 100 gives 50 + 12 = 62.
        costUpgrade = Mathf.FloorToInt(towerAI.cost/2f + towerAI.cost*0.12f);
        txtCoinUpgrade.text = costUpgrade + "$";
        txtCoinUpgrade.gameObject.SetActive(true);
        // The max check comes first, so a fully upgraded tower shows MAX even when the player
        // could afford the price.
        if (towerAI.numberUpgrade >= towerAI.towerUpgrades.Length)
        {
            btnUpgradeSprite.SetSprite("icon_upgrade_disable");
            txtCoinUpgrade.text = "MAX";
        }
        else if (costUpgrade > GameManager.Instance.costGame)
        {
            btnUpgradeSprite.SetSprite("icon_upgrade_disable");
        }
        else
        {
            btnUpgradeSprite.SetSprite("icon_upgrade");
        }
    }

    public void CheckEnoughUpgrade()
    {
        if (!IsShow)
            return;

        // This only switches the button to its enabled look once money suffices and upgrades
        // remain; it does not switch it back when money drops.
        if (costUpgrade <= GameManager.Instance.costGame && towerAI.numberUpgrade < towerAI.towerUpgrades.Length)
        {
            btnUpgradeSprite.SetSprite("icon_upgrade");
            txtCoinUpgrade.gameObject.SetActive(true);
        }

    }

    public void RemoveParent()
    {
        trans.parent = null;
        trans.position = posCurrent;
        btnUpgrade.transform.position = posCurrentUpgrade;
        btnSell.transform.position = posCurrentSell;
        IsShow = false;
    }

    public void ColorNotMerge()
    {
        spriteMain.color = Color.red;
    }

    public void ColorMerge()
    {
        spriteMain.color = Color.green;
    }

    public void OnClickSell(tk2dButton source)
    {
        SoundManager.Instance.PlaySound("tower_sell");
        // The sell price is credited before the tower is despawned and the tool closed.
        GameManager.Instance.UpdateCostGame(costSell);
        PoolUtils.Despawn(towerAI.transform);
        RemoveParent();
    }

    public void OnClickUpgrade(tk2dButton source)
    {
        // Both conditions are checked again at click time because money may have changed since
        // SetClick. A refused click just closes the tool.
        if (towerAI.numberUpgrade >= towerAI.towerUpgrades.Length || costUpgrade > GameManager.Instance.costGame)
        {
            RemoveParent();
            return;
        }

        SoundManager.Instance.PlaySound("tower_upgrade");
        // The entry is read with the count before it is incremented, so the first upgrade uses
        // towerUpgrades[0].
        TowerUpgrade towerUpgrade = towerAI.towerUpgrades[towerAI.numberUpgrade];
        towerAI.numberUpgrade += 1;
        // Each bonus is a percentage of the base stat. For example, base attack 20 with upgrade
        // attack 10 adds 2 to attackPool. The attack interval shrinks while the other stats grow.
        towerAI.attackPool += (towerAI.attack*towerUpgrade.attack/100);
        towerAI.rangePool += (towerAI.range*towerUpgrade.range/100);
        towerAI.timeAttackPool -= (towerAI.timeAttack*towerUpgrade.timeAttack/100);
        towerAI.timeImpactPool += (towerAI.timeImpact*towerUpgrade.timeImpact/100);

        // Every pool value is rounded to one decimal place after the upgrade.
        towerAI.attackPool = (float)System.Math.Round(towerAI.attackPool, 1);
        towerAI.rangePool = (float)System.Math.Round(towerAI.rangePool, 1);
        towerAI.timeAttackPool = (float)System.Math.Round(towerAI.timeAttackPool, 1);
        towerAI.timeImpactPool = (float)System.Math.Round(towerAI.timeImpactPool, 1);

        towerAI.ChangeIconUpgrade();
        // The price is deducted by passing its negative to UpdateCostGame.
        GameManager.Instance.UpdateCostGame(-costUpgrade);
        RemoveParent();
    }

    void OnMouseDown()
    {
        RemoveParent();
    }

    
}
