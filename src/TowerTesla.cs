/*
 * Tesla tower: each shot spawns a pooled BulletTesla at the target and plays the throttled thunder
 * sound, leaving the area and idle hooks empty.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

public class TowerTesla : TowerAI
{
    public override void OnFireTarget(Enemy enemy,Action action)
    {
        BulletTesla bulletTesla = PoolUtils.Spawn<BulletTesla>(bullet, gun.position, Quaternion.identity);
        bulletTesla.tower = this;
        bulletTesla.enemy = enemy;
        bulletTesla.Move();
        TowerSound.Instance.PlayThunderShoot();
    }

    public override void OnFireImpact(HashSet<Enemy> enemyList, Action callback)
    {

    }

    public override void OnEmptyEnemy()
    {
    }
}
