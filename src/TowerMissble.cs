/*
 * Missile tower that spawns a pooled BulletMissble at its target on each shot and keeps it hidden
 * for 0.018 seconds after Move. It plays the throttled rocket sound and leaves the area and idle
 * hooks empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

public class TowerMissble : TowerAI
{
    /// <summary>
    /// Latest bullet only; ShowBullet re-enables whichever bullet this refers to when it wakes.
    /// </summary>
    BulletMissble bl;
    public override void OnFireTarget(Enemy enemy,Action action)
    {
        bl = PoolUtils.Spawn<BulletMissble>(bullet, gun.position, Quaternion.identity);
        bl.tower = this;
        bl.enemy = enemy;
        bl.Move();
        bl.blRenderer.enabled = false;
        StartCoroutine("ShowBullet");
        TowerSound.Instance.PlayRocketShoot();
    }

    IEnumerator ShowBullet()
    {
        yield return new WaitForSeconds(0.018f);
        bl.blRenderer.enabled = true;
    }

    public override void OnFireImpact(HashSet<Enemy> enemyList, Action callback)
    {
    }

    public override void OnEmptyEnemy()
    {
    }
}
