/*
 * Machine-gun tower: each shot spawns a pooled BulletMachine aimed at the target and plays the
 * shared gun sound, which TowerSound throttles.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

public class TowerMachine : TowerAI
{
    public override void OnFireTarget(Enemy enemy,Action action)
    {
        BulletMachine bulletMachine = PoolUtils.Spawn<BulletMachine>(bullet, gun.position, Quaternion.identity);
        bulletMachine.tower = this;
        bulletMachine.enemy = enemy;
        bulletMachine.Move();
        TowerSound.Instance.PlayGunMachineShoot();
    }

    public override void OnFireImpact(HashSet<Enemy> enemyList, Action callback)
    {
    }

    public override void OnEmptyEnemy()
    {
    }
}
