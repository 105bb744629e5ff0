/*
 * Laser tower that spawns a pooled BulletLaser at its target on each shot and keeps its renderer
 * off for 0.018 seconds after Move. It has no area effect and no idle handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

public class TowerLaser : TowerAI
{
    /// <summary>
    /// Holds only the latest bullet, so ShowBullet enables whichever bullet bl refers to when it
    /// wakes.
    /// </summary>
    BulletLaser bl;
    public override void OnFireTarget(Enemy enemy,Action action)
    {
        bl = PoolUtils.Spawn<BulletLaser>(bullet, gun.position, Quaternion.identity);
        bl.tower = this;
        bl.enemy = enemy;
        bl.Move();
        bl.blRenderer.enabled = false;
        StartCoroutine("ShowBullet");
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
