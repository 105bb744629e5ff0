/*
 * Abstract base for towers. It holds the configured base stats, the pool stats that upgrades
 * change, and the scheme for naming animations. Clips are looked up as towerAnim plus
 * "_idle_level_", "_attack_level_" or "_level_", followed by the 1-based level numberUpgrade+1.
 * Rotating towers use one "_level_" clip held on a frame, while other towers play idle and attack
 * clips. PutToMap subscribes to the tower's button; OnDisable unsubscribes and resets the
 * placement, target and level state, so a re-enabled instance starts at level 1 and unplaced.
 * Subclasses supply targeting, firing and click handling through the abstract methods.
 */
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class Tower : MonoBehaviour
{
    public const string IDLE = "Idle";
    public const string FIRE = "Fire";

    public string towerName;
    public string towerAnim;
    public string description;
    public string iconImage;
    public float attack;
    public float range;
    public float timeAttack;
    public float timeImpact;
    public float cost;
    public float buyCost;
    public TowerType towerType;
    public TowerFeature towerFeature;
    public bool IsRotate;
    public TowerUpgrade[] towerUpgrades;

    public Transform gun;
    public Transform bullet;
    [HideInInspector]
    public float attackPool;
    [HideInInspector]
    public float rangePool;
    [HideInInspector]
    public float timeAttackPool;
    [HideInInspector]
    public float timeImpactPool;
    [HideInInspector]
    public Transform towerTransform;

    tk2dButton circleTool;

    protected tk2dSpriteAnimator anim;

    protected HashSet<Enemy> enemies = new HashSet<Enemy>();
    protected TargetTracker targetTracker;

   
    public tk2dSprite spriteMain { get; set; }
    public bool IsPut { get; set; }
    public bool IsFire { get; set; }
    public Enemy target { get; set; }
    public MapPosition mapPosition { get; set; }
    public int sortOrderBegin { get; set; }
    public int numberFrames { get; set; }
    public int numberUpgrade { get; set; }

    public virtual void Awake()
    {

        towerTransform = transform;
        circleTool = GetComponent<tk2dButton>();
        spriteMain = GetComponent<tk2dSprite>();
        anim = GetComponent<tk2dSpriteAnimator>();
        targetTracker = GetComponent<TargetTracker>();
        sortOrderBegin = spriteMain.SortingOrder;

        numberUpgrade = 0;
        if (IsRotate)
        {
            // numberUpgrade was just set to 0, so this reads the frame count of the "_level_1"
            // clip, once.
            numberFrames = anim.GetClipByName(towerAnim + "_level_" + (numberUpgrade + 1)).frames.Length;
        }
    }

    public virtual void OnEnable()
    {
        // The button's view camera is set on every enable.
        circleTool.viewCamera = GameManager.Instance.cameraGame.GetComponent<Camera>();
    }

    public virtual void OnDisable()
    {
        StopAllCoroutines();
        // This unsubscribe pairs with the subscribe in PutToMap, so a re-placed instance is not
        // subscribed twice.
        circleTool.ButtonDownEvent -= OnClickTower;

        if (mapPosition != null)
        {
            // The map slot the tower occupied is marked free again.
            mapPosition.isPut = false;
        }

        IsFire = false;
        IsPut = false;
        enemies.Clear();
        target = null;
        // The level is reset before ChangeAnimUpgrade so that the pose shown is level 1.
        numberUpgrade = 0;
        PlayIdle();
        ChangeAnimUpgrade();
    }

    public virtual void PutToMap()
    {
        circleTool.ButtonDownEvent += OnClickTower;
        PlayIdle();
        IsPut = true;
    }

    void OnClickTower(tk2dButton source)
    {
        OnClickTool();
    }

    public void Detected(Enemy enemy)
    {
        OnDetectedEnemy(enemy);
    }

    public void Removed(Enemy enemy)
    {
        OnRemovedEnemy(enemy);
    }

    public void PlayIdle()
    {
        if (!IsRotate)
        {
            // If the clip for the current level is missing, nothing is played.
            if (anim.GetClipByName(towerAnim + "_idle_level_" + (numberUpgrade + 1)) != null)
            {
                anim.Play(towerAnim + "_idle_level_" + (numberUpgrade + 1));
            }
        }
    }

    public void ChangeInterface()
    {
        if (IsRotate)
        {
            if (anim.GetClipByName(towerAnim + "_level_" + (numberUpgrade + 1)) != null)
            {
                // This only moves the animator to frame 18 when the current level's clip exists;
                // it does not start playback.
                anim.SetFrame(18);
            }
        }
    }

    public void ChangeAnimUpgrade()
    {
        if (!IsRotate)
        {
           if(anim.GetClipByName(towerAnim + "_idle_level_" + (numberUpgrade + 1)) != null)
            {
                anim.Play(towerAnim + "_idle_level_" + (numberUpgrade + 1));
            }
      
        }
        else
        {
           if(anim.GetClipByName(towerAnim + "_level_" + (numberUpgrade + 1)) != null)
            {
                anim.Play(towerAnim + "_level_" + (numberUpgrade + 1));
                // A rotating tower is posed on frame 18 of its level clip and then stopped rather
                // than left animating.
                anim.SetFrame(18);
                anim.Stop();
            }
        }
    }

    public void PlayFire()
    {
        if (!IsRotate)
        {
            if (anim.GetClipByName(towerAnim + "_attack_level_" + (numberUpgrade + 1)) != null)
            {
                anim.Play(towerAnim + "_attack_level_" + (numberUpgrade + 1));
            }
        }
    }

    public abstract void OnFireTarget(Enemy enemy, Action callback);

    public abstract void OnFireImpact(HashSet<Enemy> enemyList, Action callback);

    public abstract void OnDetectedEnemy(Enemy enemy);

    public abstract void OnRemovedEnemy(Enemy enemy);

    public abstract void OnClickTool();

    public abstract void OnEmptyEnemy();
}
