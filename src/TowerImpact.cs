/*
 * Area tower that applies its effect to every enemy in the set on each volley instead of spawning
 * bullets, and shows a particle stream while firing. Flame and Toxic towers call UpdateImpact, Ice
 * calls UpdateSlow, and Gas calls both. The particle starts on the first volley after placement.
 * It stops when the set empties, when CheckEnemies raises numberEvent, or on disable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TowerImpact : TowerAI
{
    public ParticleSystem particleBullet;
    /// <summary>
    /// Guards PlayBullet and StopParticle so that each acts once per firing spell.
    /// </summary>
    bool IsPlayParticle = false;

    public override void OnEnable()
    {
        base.OnEnable();
        // Subscribed on enable and removed on disable, so a pooled tower does not stack handlers.
        numberEvent += OnNumberEnemyCheck;
    }

    void OnNumberEnemyCheck()
    {
        StopParticle();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        StopParticle();
        numberEvent -= OnNumberEnemyCheck;
    }


    public override void OnFireTarget(Enemy enemy,Action action)
    {
    }

    public override void OnFireImpact(HashSet<Enemy> enemyList, Action callback)
    {
        PlayBullet();
        // Iterates a copied list rather than the set itself; tower types other than these four
        // show the particle but apply no effect.
        enemyList.ToList().ForEach(enm =>
        {
            if (this.towerType == TowerType.Flame)
            {
                enm.UpdateImpact(this);
            }
            else if (this.towerType == TowerType.Ice)
            {
                enm.UpdateSlow(this);
            }
            else if (this.towerType == TowerType.Toxic)
            {
                enm.UpdateImpact(this);
            }
            else if (this.towerType == TowerType.Gas)
            {
                enm.UpdateImpact(this);
                enm.UpdateSlow(this);
            }

        });
    }

    public override void FireImpact(Enemy enemy)
    {
        base.FireImpact(enemy);
        // Runs even when the base did not fire, but the IsPut guard in PlayBullet keeps the
        // particle off while the tower is being dragged.
        PlayBullet();
    }

    void PlayBullet()
    {
        if (IsPut && IsPlayParticle == false)
        {
            IsPlayParticle = true;
            particleBullet.gameObject.SetActive(true);
            particleBullet.Play();
        }
    }

    void StopParticle()
    {
        if (IsPlayParticle)
        {
            IsPlayParticle = false;
            particleBullet.Stop();
            particleBullet.gameObject.SetActive(false);
        }
    }

    public override void OnEmptyEnemy()
    {
        StopParticle();
    }
}
