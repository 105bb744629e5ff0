/*
 * Tower that fires two pooled BulletReaper shots per attack, 0.1 units left and right of the gun,
 * passing true to Move for the left bullet and false for the right. Both renderers stay off for
 * 0.018 seconds, then ShowBullet enables whichever pair the fields hold at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

public class TowerReaper : TowerAI
{
    BulletReaper bulletLeft;
    BulletReaper bulletRight;
    /// <summary>
    /// Reused for both spawn points; converting a Vector2 to a Vector3 gives z 0.
    /// </summary>
    Vector2 posBullet;
    public override void OnFireTarget(Enemy enemy, Action action)
    {
        posBullet.x = gun.position.x-0.1f;
        posBullet.y = gun.position.y;
        bulletLeft = PoolUtils.Spawn<BulletReaper>(bullet, posBullet, Quaternion.identity);
        bulletLeft.tower = this;
        bulletLeft.enemy = enemy;
        bulletLeft.Move(true);
        bulletLeft.blRenderer.enabled = false;

        posBullet.x = gun.position.x + 0.1f;
        posBullet.y = gun.position.y;
        bulletRight = PoolUtils.Spawn<BulletReaper>(bullet, posBullet, Quaternion.identity);
        bulletRight.tower = this;
        bulletRight.enemy = enemy;
        bulletRight.Move(false);
        bulletRight.blRenderer.enabled = false;

        StartCoroutine("ShowBullet");
        TowerSound.Instance.PlayGunMachineShoot();
    }

    IEnumerator ShowBullet()
    {
        yield return new WaitForSeconds(0.018f);
        bulletLeft.blRenderer.enabled = true;
        bulletRight.blRenderer.enabled = true;
    }

    public override void OnFireImpact(HashSet<Enemy> enemyList, Action callback)
    {
    }

    public override void OnEmptyEnemy()
    {
    }
}
