/*
 * Rocket tower: each shot spawns a pooled BulletRocket at the target and plays the throttled gun
 * sound, leaving the area and idle hooks empty.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

public class TowerRocket : TowerAI
{
    public override void OnFireTarget(Enemy enemy,Action action)
    {
        BulletRocket bulletRocket = PoolUtils.Spawn<BulletRocket>(bullet, gun.position, Quaternion.identity);
        bulletRocket.tower = this;
        bulletRocket.enemy = enemy;
        bulletRocket.Move();
        TowerSound.Instance.PlayGunMachineShoot();
    }

    public override void OnFireImpact(HashSet<Enemy> enemyList, Action callback)
    {
    }

    public override void OnEmptyEnemy()
    {
    }
}
