using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

public class TowerReaper : TowerAI
{
    BulletReaper bl;
    BulletReaper bl1;
    Vector2 posBullet;
    /// <summary>
    /// Fires two bullets per shot, 0.1 units left and right of the gun. The left one moves with
    /// Move(true), the right one with Move(false).
    /// </summary>
    public override void OnFireTarget(Enemy enemy, Action action)
    {
        posBullet.x = gun.position.x-0.1f;
        posBullet.y = gun.position.y;
        bl = PoolUtils.Spawn<BulletReaper>(bullet, posBullet, Quaternion.identity);
        bl.tower = this;
        bl.enemy = enemy;
        bl.Move(true);
        bl.blRenderer.enabled = false;

        posBullet.x = gun.position.x + 0.1f;
        posBullet.y = gun.position.y;
        bl1 = PoolUtils.Spawn<BulletReaper>(bullet, posBullet, Quaternion.identity);
        bl1.tower = this;
        bl1.enemy = enemy;
        bl1.Move(false);
        bl1.blRenderer.enabled = false;

        // Both bullets stay hidden until this reveals them together after 0.018 s.
        StartCoroutine("ShowBullet");
        TowerSound.Instance.PlayGunMachineShoot();
    }

    IEnumerator ShowBullet()
    {
        yield return new WaitForSeconds(0.018f);
        bl.blRenderer.enabled = true;
        bl1.blRenderer.enabled = true;
    }

    public override void OnFireImpact(HashSet<Enemy> enemyList, Action callback)
    {
    }

    public override void OnEmptyEnemy()
    {
    }
}
