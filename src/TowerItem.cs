/*
 * Build-panel button that lets the player drag a new tower onto the map. Pressing spawns a pooled
 * tower if the money covers its cost, and dragging moves it with the pointer and snaps it to a
 * select area within 0.52 units. Releasing either places it and charges the cost or despawns it.
 * towerTransform holds the drag state, and the drag and release handlers do nothing while it is
 * null.
 */
using UnityEngine;
using Rooster;

public class TowerItem : MonoBehaviour
{
    public TowerAI tower;

    Vector3 offset;
    /// <summary>
    /// True while the dragged tower is snapped to a slot; set in OnMouseDrag and read in OnMouseUp.
    /// </summary>
    bool merge = false;

    /// <summary>
    /// Slot last snapped to; it is meaningful only while merge is true.
    /// </summary>
    MapPosition mapPosition;

    Camera cameraMain;

    Vector3 posDistance;
    Vector3 posItem;

    Transform towerTransform;

    tk2dCamera cmr;

    //UI
    tk2dTextMesh txtCost;
    tk2dSprite towerSprite;

    Vector3 offsetVector3;

    void Awake()
    {
        cmr = GameManager.Instance.cameraGame;
        cameraMain = cmr.GetComponent<Camera>();
        // The cost comes from the saved TowerPref and overwrites the prefab's own value.
        tower.cost = TowerConfig.Instance.GetTowerPref(tower.towerAnim).cost;
        txtCost = transform.FindChild("TxtCost").GetComponent<tk2dTextMesh>();
        towerSprite = GetComponent<tk2dSprite>();
        txtCost.text = string.Format("{0}$", tower.cost);

        
    }

    void OnMouseDown()
    {
        if (!IsEnoughCost())
        {
            return;
        }
        SettingManager.Instance.ShowGrid();
        // Spawn point scales the button position by orthographicSize / 3.2, so at size 3.2 the
        // tower spawns at the button itself.
        towerTransform = PathologicalGames.PoolManager.Pools["Pools"].Spawn(tower.transform, transform.position*(cmr.CameraSettings.orthographicSize/3.2f), Quaternion.identity);
        // Keeps the gap between pointer and tower so the tower keeps that gap while being dragged.
        offset =  towerTransform.position - cameraMain.ScreenToWorldPoint(Input.mousePosition);
        CircleTool.Instance.SetParent(towerTransform);

        Utils.SortSpriteTk2d(towerTransform.GetComponent<tk2dSprite>(), SortOrders.TOWER_SPAWN);
        UIMainGameManager.Instance.HidePanelTower();
        UIMainGameManager.IsTouch = true;

        TowerSound.Instance.PlayTowerSelect();

        towerTransform.GetComponent<TowerAI>().ChangeInterface();
    }

    void OnMouseDrag()
    {

        if (towerTransform == null)
        {
            return;
        }
        offsetVector3.x = offset.x;
        // Lifts the tower 0.4 units above the pointer offset.
        offsetVector3.y = offset.y + 0.4f;
        offsetVector3.z = 0;
        Vector3 curPosition = cameraMain.ScreenToWorldPoint(Input.mousePosition) + offsetVector3;
        curPosition.z=0;
        towerTransform.position = curPosition ;

        // Compares only x and y: a slot 0.3 and 0.4 units away gives distance 0.5 and snaps, while
        // 0.4 and 0.4 gives about 0.57 and does not.
        foreach (var item in MapUtils.GetAllSelectAreas())
        {
            posDistance.x = towerTransform.position.x;
            posDistance.y = towerTransform.position.y;
            posItem.x = item.position.x;
            posItem.y = item.position.y;
            posItem.z = 0f;
            float distance = Vector3.Distance(posDistance, posItem);

            if (distance <= 0.52f)
            {
                towerTransform.position = item.position;
                merge = true;
                mapPosition = item;
                // An occupied slot still snaps the tower but shows the not-merge colour, and
                // OnMouseUp then rejects it.
                if (mapPosition.isPut == true)
                {
                    CircleTool.Instance.ColorNotMerge();
                }
                else
                {
                    CircleTool.Instance.ColorMerge();
                }
                break;
            }
            else 
            {
                // Each area that does not match resets merge, so the result reflects only the
                // first area within range, or none.
                CircleTool.Instance.ColorNotMerge();
                merge = false;
            }
        }
    }

    void OnMouseUp()
    {
        if (towerTransform == null)
        {
            return;
        }
        SettingManager.Instance.HideGrid();

        // Places only on a snapped, free slot while the money, which may have changed during the
        // drag, still covers the cost. Anything else despawns the tower.
        if (merge == true && mapPosition.isPut==false && IsEnoughCost())
        {
            mapPosition.isPut = true;

            Tower tw = towerTransform.GetComponent<Tower>();

            tw.PutToMap();
            tw.mapPosition = mapPosition;

            // Sort order is 1 - zIndex, so a slot with zIndex 3 gives order -2.
            Utils.SortSpriteTk2d(towerTransform.GetComponent<tk2dSprite>(), 1 - mapPosition.zIndex);
            // Money is reduced by passing the cost negated.
            GameManager.Instance.UpdateCostGame((int)(-tw.cost));

            TowerSound.Instance.PlayPutTowerToMap();

            if (GameSharedPref.GetCurrentLevel() == 1)
            {
                SingletonGame<HandTutorial>.Instance.Hide();
            }
            
        }
        else
        {
            PoolUtils.Despawn(towerTransform);
        }
        // Runs on both outcomes; clearing towerTransform ends the drag.
        CircleTool.Instance.RemoveParent();
        UIMainGameManager.Instance.ShowPanelTower();
        UIMainGameManager.IsTouch = false;
        towerTransform = null;
    }

    public bool IsEnoughCost()
    {
        // Money exactly equal to the cost is enough.
        return GameManager.Instance.costGame >= tower.cost;
    }

    public void Deactived()
    {
        // Expects a sprite named towerAnim followed by _disabled in the sprite collection.
        towerSprite.SetSprite(tower.towerAnim+"_disabled");    
    }

    public void Actived()
    {
        towerSprite.SetSprite(tower.towerAnim);
    }
}
