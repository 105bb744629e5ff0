/*
 * Targeting and firing behaviour shared by the tower subclasses, driven by the OnDetectedEnemy and
 * OnRemovedEnemy callbacks. A SingleTarget tower keeps the enemy set and picks one target.
 * LookAtEnemy turns the gun toward that target and starts Fire, which calls OnFireTarget every
 * timeAttackPool seconds. A MultiTarget tower instead calls OnFireImpact on the whole set, once at
 * the start and then from StartFireImpact on the same interval. CheckEnemies polls every 0.8
 * seconds and resets the state when no living, active enemy remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using Rooster;
using UnityEngine;

public  abstract class TowerAI : Tower
{
    public delegate void NumberEnemyHandler();
    /// <summary>
    /// Raised by CheckEnemies when the set holds no enemy with HP left and an active GameObject.
    /// </summary>
    public event NumberEnemyHandler numberEvent;

    /// <summary>
    /// Coroutines are started and stopped by these names, so each must equal its method name
    /// exactly, or StopCoroutine finds nothing to stop.
    /// </summary>
    public const string CHECK_ENEMIES = "CheckEnemies";
    public const string START_FIRE_IMPACT = "StartFireImpact";
    public const string LOOK_AT_ENEMY = "LookAtEnemy";
    public const string FIRE = "Fire";

    protected TowerPref towerPref;
    private Vector3 rangeChange;

    /// <summary>
    /// Cached wait of timeAttackPool seconds for Fire. It is rebuilt in OnEnable and
    /// ChangeIconUpgrade so that a changed interval takes effect.
    /// </summary>
    private WaitForSeconds waitFire;

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnClickTool()
    {
        CircleTool.Instance.SetClick(this);
    }

    /// <summary>
    /// Copies the saved stats of its TowerPref (base plus permanent upgrades) into the *Pool fields
    /// that in-level upgrades change, and the range into the tracker. It also clears target,
    /// firing state and the enemy set, so a respawned tower starts empty.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        towerPref = TowerConfig.Instance.GetTowerPref(towerAnim);
        attackPool = towerPref.attack;
        rangePool = towerPref.range;
        timeAttackPool = towerPref.time_attack;
        timeImpactPool = towerPref.time_impact;
        targetTracker.range = Vector3.one * rangePool;

        // Stopping before starting keeps a single CheckEnemies loop even if one is already
        // running.
        StopCoroutine(CHECK_ENEMIES);
        StartCoroutine(CHECK_ENEMIES);
        // Built after the pools are reset, so the fire interval matches the fresh timeAttackPool.
        waitFire = new WaitForSeconds(timeAttackPool);
        IsFire = false;
        target = null;
        enemies.Clear();
    }

    private System.Collections.IEnumerator CheckEnemies()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.8f);
            // Only enemies with HP left and an active GameObject count, so the set may still hold
            // dead or inactive entries without any removal callback.
            List<Enemy> list = enemies.Where(d => d.HPPool > 0 && d.gameObject.activeSelf).ToList();
            // Example: a set holding only two enemies at 0 HP yields an empty list, so the tower
            // drops its target, stops multi-target fire, raises numberEvent and clears the set.
            if (list.Count == 0)
            {
                target = null;
                IsFire = false;
                if (towerFeature == TowerFeature.MultiTarget)
                {
                    StopCoroutine(START_FIRE_IMPACT);
                }
                if (numberEvent != null)
                {
                    numberEvent();
                }
                enemies.Clear();
            }
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void OnDetectedEnemy(Enemy enemy)
    {
        // Dispatches on towerFeature; a tower with any other feature ignores detections.
        if (towerFeature == TowerFeature.SingleTarget)
        {
            DetectedEnemy(enemy);
        }
        else if (towerFeature == TowerFeature.MultiTarget)
        {
            FireImpact(enemy);
        }
    }

    public override void OnRemovedEnemy(Enemy enemy)
    {
        if (towerFeature == TowerFeature.SingleTarget)
        {
            RemovedEnemy(enemy);
        }
        else if (towerFeature == TowerFeature.MultiTarget)
        {
            RemoveFireImpact(enemy);
        }
    }

    public void DetectedEnemy(Enemy enemy)
    {
        enemies.Add(enemy);
        // The newcomer becomes the target only when none is held, so the first enemy in range
        // stays targeted until it is removed.
        if (target == null)
        {
            FindTarget(enemy);
        }
    }

    public void RemovedEnemy(Enemy enemy)
    {
        enemies.Remove(enemy);
        // Removing the current target picks a new one from the remaining set; removing any other
        // enemy keeps the target.
        if (enemy == target)
        {
            ChangeTarget();
        }
    }

    public void FindTarget(Enemy enemy)
    {
        // StartCoroutine cannot run on an inactive GameObject, so the target is set only while the
        // tower is active.
        if (gameObject.activeSelf)
        {
            target = enemy;
            // Restarts LookAtEnemy with the new enemy as its argument, which replaces the loop for
            // the old target.
            StopCoroutine(LOOK_AT_ENEMY);
            StartCoroutine(LOOK_AT_ENEMY, target);
        }
    }

    public void ChangeTarget()
    {
        target = null;
        // Clearing IsFire lets the next LookAtEnemy loop restart Fire for the new target.
        IsFire = false;

        if (enemies.Count > 0)
        {
            // The integer Random.Range excludes its maximum, so with 3 enemies the index is 0, 1
            // or 2.
            FindTarget(enemies.ElementAt(UnityEngine.Random.Range(0, enemies.Count)));
        }
        else
        {
            // With no enemies left, the tower goes idle and both its aiming and firing loops stop.
            PlayIdle();
            OnEmptyEnemy();
            StopCoroutine(FIRE);
            StopCoroutine(LOOK_AT_ENEMY);
        }
    }

    private System.Collections.IEnumerator LookAtEnemy(Enemy enemy)
    {
        while (true)
        {
            // Runs once per physics step and does nothing until the tower is placed and the enemy
            // is still tracked and active.
            yield return new WaitForFixedUpdate();
            if (IsPut && enemy != null && enemies.Contains(enemy) && enemy.gameObject.activeSelf)
            {
                if (IsRotate)
                {
                    Quaternion newRotation = Quaternion.LookRotation(this.gun.position - this.target.transform.position, Vector3.forward);
                    // Zeroing x and y leaves only the z and w parts, so the gun turns in the
                    // sprite plane.
                    newRotation.x = 0;
                    newRotation.y = 0;
                    this.gun.rotation = Quaternion.Slerp(this.gun.rotation, newRotation, Time.deltaTime * 20F);
                    // Maps the z angle to a sprite frame; % binds before the subtraction. With
                    // numberFrames 36 each frame covers 10 degrees, so 94 degrees rounds to 9 and
                    // gives frame 27, and 0 degrees gives 36.
                    int frame = numberFrames - (int)Mathf.Round(gun.localEulerAngles.z / (360f / numberFrames)) % numberFrames;
                    anim.SetFrame(frame);
                }
                // Fire is started once per target; ChangeTarget clears IsFire so that the next
                // target restarts it.
                if (IsFire == false)
                {
                    StopCoroutine(FIRE);
                    StartCoroutine(FIRE, enemy);
                    IsFire = true;
                }
            }
        }
    }


    private System.Collections.IEnumerator Fire(Enemy enemy)
    {
        while (true)
        {
            // Reads waitFire on each pass, so an interval rebuilt by ChangeIconUpgrade applies
            // from the next shot.
            yield return waitFire;
            // A removed or inactive enemy skips the shot, but the loop keeps waiting until it is
            // stopped.
            if (enemies.Contains(enemy) && enemy.gameObject.activeSelf)
            {
                PlayFire();
                OnFireTarget(enemy, null);
            }
        }
    }

    public override void PutToMap()
    {
        base.PutToMap();
        // FireImpact only records enemies while the tower is not yet put, so placement fires at
        // once on any enemies already in range and starts the periodic loop.
        if (towerFeature == TowerFeature.MultiTarget && enemies.Count > 0)
        {
            IsFire = true;
            PlayFire();
            OnFireImpact(enemies, null);
            StopCoroutine(START_FIRE_IMPACT);
            StartCoroutine(START_FIRE_IMPACT);
        }
    }

    public virtual void FireImpact(Enemy enemy)
    {
        enemies.Add(enemy);
        // Only the first enemy to arrive while the tower is idle triggers an immediate volley and
        // starts the loop; later arrivals join the set and are hit on the next tick.
        if (IsPut && IsFire == false)
        {
            IsFire = true;
            PlayFire();
            OnFireImpact(enemies, null);
            StopCoroutine(START_FIRE_IMPACT);
            StartCoroutine(START_FIRE_IMPACT);
        }
    }

    private System.Collections.IEnumerator StartFireImpact()
    {
        while (true)
        {
            // A new wait on each pass reads the current timeAttackPool, so upgrades apply without
            // a restart.
            yield return new WaitForSeconds(timeAttackPool);
            if (IsPut)
            {
                PlayFire();
                OnFireImpact(enemies, null);
            }
        }
    }

    public void RemoveFireImpact(Enemy enemy)
    {
        enemies.Remove(enemy);
        // The last enemy leaving stops the loop and returns the tower to idle.
        if (enemies.Count == 0)
        {
            PlayIdle();
            OnEmptyEnemy();
            StopCoroutine(START_FIRE_IMPACT);
            IsFire = false;
        }
    }

    /// <summary>
    /// After an in-level upgrade, pushes rangePool into the tracker range and rebuilds waitFire
    /// from timeAttackPool.
    /// </summary>
    public void ChangeIconUpgrade()
    {
        ChangeAnimUpgrade();
        rangeChange.x = rangePool;
        rangeChange.y = rangePool;
        rangeChange.x = rangePool;
        targetTracker.range = rangeChange;
        waitFire = new WaitForSeconds(timeAttackPool);

    }
}
