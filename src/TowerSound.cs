/*
 * Scene sound helper for towers and enemies, found with FindObjectOfType on first use and cached.
 * At start it picks one of two music tracks. Gatling, rocket and thunder shots each play at most
 * once per 0.8 seconds, however many towers fire. Enemy deaths play a random clip chosen by enemy
 * kind.
 */
using System.Collections;
using System.Collections.Generic;
using Rooster;
using UnityEngine;

public class TowerSound : MonoBehaviour
{
    private static TowerSound instance;

    /// <summary>
    /// Death clips picked at random for SuperTrooper enemies.
    /// </summary>
    string[] superTroopDeads = { "unit_heavy_soldier_death_01", "unit_heavy_soldier_death_02", "unit_heavy_soldier_death_03",
                                 "unit_heavy_soldier_death_04", "unit_heavy_soldier_death_05", "unit_heavy_soldier_death_06"
                               };

    /// <summary>
    /// Death clips for TheRunner enemies, five entries.
    /// </summary>
    string[] theRunnerDeads = {  "unit_soldier_death_02", "unit_soldier_death_03","unit_soldier_death_04", "unit_soldier_death_05", "unit_soldier_death_06"
                               };

    /// <summary>
    /// Throttle flags: each is set when its sound plays and cleared by a coroutine 0.8 seconds
    /// later.
    /// </summary>
    bool IsPlayGunMachine = false;
    bool IsPlayRocket = false;
    bool IsThunder = false;

    public static TowerSound Instance
    {
        get
        {
            // Cached after the first successful lookup; without a TowerSound in the scene this
            // returns null and searches again on the next call.
            if (instance == null)
            {
                instance = FindObjectOfType<TowerSound>();
            }
            return instance;
        }
    }

    void Start()
    {
        PlayMusic();
    }

    public void PlayMusic()
    {
        // The integer Random.Range excludes 2, so rand is 0 or 1, giving each track an even
        // chance.
        int rand = UnityEngine.Random.Range(0, 2);
        if (rand == 0 || rand == 2)
        {
            SoundManager.Instance.PlayMusic("t_1");
        }
        else if (rand == 1)
        {
            SoundManager.Instance.PlayMusic("t_2");
        }
    }

    public void PlayGunMachineShoot()
    {
        // Calls that arrive within the window are dropped, not queued.
        if (IsPlayGunMachine)
        {
            return;
        }
        IsPlayGunMachine = true;
        SoundManager.Instance.PlaySound("tower_gatling_fire_loop_01", 0.32f);
        // Started by name; the flag resets after 0.8 seconds regardless of clip length.
        StartCoroutine("GunMachineSound");
    }

    System.Collections.IEnumerator GunMachineSound()
    {
        yield return new WaitForSeconds(0.8f);
        this.IsPlayGunMachine = false;
    }

    public void PlayRocketShoot()
    {
        if (IsPlayRocket)
        {
            return;
        }
        IsPlayRocket = true;
        SoundManager.Instance.PlaySound("tower_rocket_fire_01", 0.3f);
        StartCoroutine("RocketSound");
    }

    System.Collections.IEnumerator RocketSound()
    {
        yield return new WaitForSeconds(0.8f);
        this.IsPlayRocket = false;
    }

    public void PlayThunderShoot()
    {
        if (IsThunder)
        {
            return;
        }
        this.IsThunder = true;
        SoundManager.Instance.PlaySound("lightning_zap_02", 0.4f);
        StartCoroutine("ThunderSound");
    }

    System.Collections.IEnumerator ThunderSound()
    {
        yield return new WaitForSeconds(0.8f);
        this.IsThunder = false;
    }

    public void PlayExplosionRocket()
    {
        SoundManager.Instance.PlaySound("explosion_01", 0.9f);
    }


    /// <summary>
    /// JammedJeep and SideHacker play nothing, and values not listed are ignored.
    /// </summary>
    public void PLaySoliderDead(EnemySoundType type)
    {
        switch (type)
        {
            case EnemySoundType.SuperTrooper:
                // Random.Range over Length picks any index from 0 to Length - 1.
                string superSoli = superTroopDeads[Random.Range(0, superTroopDeads.Length)];
                SoundManager.Instance.PlaySound(superSoli, 0.8f);
                break;
            case EnemySoundType.TheRunner:
                string theRunnerSoli = theRunnerDeads[Random.Range(0, theRunnerDeads.Length)];
                SoundManager.Instance.PlaySound(theRunnerSoli, 0.8f);
                break;
            case EnemySoundType.JammedJeep:

                break;
            case EnemySoundType.SideHacker:
                break;
            case EnemySoundType.AirPlane:
                SoundManager.Instance.PlaySound("unit_helicopter_death", 1f);
                break;
        }
    }

    public void PlayTowerSelect()
    {
        SoundManager.Instance.PlaySound("tower_select");
    }

    public void PlayPutTowerToMap()
    {
        SoundManager.Instance.PlaySound("tower_place2");
    }

    public void PlayTowerDeselect()
    {
        SoundManager.Instance.PlaySound("tower_deselect");
    }

    public void PlayExplosionAtomBomb()
    {
        SoundManager.Instance.PlaySound("explosion_large_01");
    }
}
