/*
 * Charges a special-attack meter through repeated UpdateAtomic calls. When the meter is full, a
 * button press flies a plane along a path, hits every object tagged Enemy and plays staggered
 * explosions. The charge is drawn by clipping atomicBar: rect.x falls from 1 toward 0 as power
 * builds. Firing resets the meter and raises numberBomb, so each later charge needs more power.
 * isExplode blocks charging until the flight tween completes and the plane is put back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Holoville.HOTween;
using Holoville.HOTween.Path;
using UnityEngine;
using Rooster;

public class AtomicBomb : MonoBehaviour
{
    private static AtomicBomb instance;
    public tk2dClippedSprite atomicBar;
    public HOPath airAtomic;
    public tk2dClippedSprite powerSprite;
    public GameObject txtFire;
    tk2dButton button;
    Rect rect;
    private int totalPower;
    private bool maxPower;
    private Vector3 currentPos;
    public List<tk2dSpriteAnimator> atomicAreas;
    private bool isExplode;
    private int numberBomb;

    public static AtomicBomb Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AtomicBomb>();
            }

            return instance;
        }
    }
    void Awake()
    {
        // With x at 1 the bar starts out showing nothing; UpdateAtomic lowers x as power builds.
        rect = new Rect(1, 0, 1, 1);
        button = GetComponent<tk2dButton>();
        button.ButtonDownEvent += OnClickAtomic;
        atomicBar.ClipRect = rect;
        // The plane's starting position is saved here so the flight's OnComplete can move it back
        // for the next use.
        currentPos = airAtomic.transform.position;
        airAtomic.gameObject.SetActive(false);
    }

    void OnClickAtomic(tk2dButton source)
    {
        // Presses before the meter is full are ignored.
        if (!maxPower)
            return;

        ShowAtomic();
        isExplode = true;

        SingletonGame<AchivementManager>.Instance.AddObject("air_strike");
        // Raising numberBomb makes the next charge slower, through the divisor in UpdateAtomic.
        numberBomb++;
    }

    public void UpdateAtomic(int cost)
    {
        // Charging is frozen while the meter is full or while the plane is still flying.
        if (maxPower || isExplode)
            return;

        totalPower += cost;
        // The threshold grows by 380 for each bomb already used: 380 for the first, 760 for the
        // second. For example, totalPower 190 with numberBomb 0 gives a rate of 0.5, so rect.x
        // becomes 0.5.
        float rateRect = totalPower/(380f*(numberBomb + 1));
        rect.x = 1 - rateRect;
        // Once x reaches or passes 0 it is clamped. The icon and fire text then switch, and an
        // endless shake starts; it runs until ShowAtomic kills it.
        if (rect.x <= 0)
        {
            rect.x = 0f;
            powerSprite.SetSprite("bomb_1");
            txtFire.SetActive(true);
            maxPower = true;
            transform.DOShakeScale(1, 0.2f, 1, 180).SetLoops(-1).SetEase(Ease.Linear);
        }

        atomicBar.ClipRect = rect;
    }

    private IEnumerator BombExplosion(tk2dSpriteAnimator anim, float time)
    {
        yield return new WaitForSeconds(time);
        // Each explosion gets a random uniform scale between 1.1 and 2.2.
        anim.transform.localScale = Vector3.one*2.2f*Random.Range(0.5f, 1f);
        anim.gameObject.SetActive(true);
        // The animator is reset so that a reused area replays from its first frame.
        anim.StopAndResetFrame();
        anim.Play();
        TowerSound.Instance.PlayExplosionAtomBomb();
        SettingManager.Instance.Vibrate();
    }

    public void ShowAtomic()
    {
        // This stops the endless shake from UpdateAtomic before the scale is restored to 1.
        DOTween.Kill(transform, false);
        transform.DOScale(1f, 0.2f);
        powerSprite.SetSprite("bomb_2");
        txtFire.SetActive(false);
        airAtomic.gameObject.SetActive(true);
        maxPower = false;
        rect.x = 1f;
        atomicBar.ClipRect = rect;
        totalPower = 0;

        // The plane follows its path points over 6 seconds. Damage is applied when it reaches
        // waypoint index 1, not at launch.
        airAtomic.transform.DOPath(airAtomic.Points, 6f, DG.Tweening.PathType.Linear, DG.Tweening.PathMode.TopDown2D, 10).SetLookAt(0.01f).
            OnWaypointChange(delegate(int way)
            {

                if (way == 1)
                {
                    GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                    foreach (GameObject enemy in enemies)
                    {
                        Enemy enemyAI = enemy.GetComponent<Enemy>();
                        enemyAI.UpdateHPDirect(100000);
                    }

                    for (int i = 0; i < atomicAreas.Count; i++)
                    {
                        // Explosions are staggered by 0.1 s per area, so area 3 starts 0.3 s after
                        // the waypoint.
                        StartCoroutine(BombExplosion(atomicAreas[i], i*0.1f));
                    }
                }
            }).OnComplete(delegate()
            {
                // After the flight, the areas are hidden and the plane is returned and hidden.
                // isExplode is then cleared so charging can resume.
                for (int i = 0; i < atomicAreas.Count; i++)
                {
                    atomicAreas[i].gameObject.SetActive(false);
                }
                airAtomic.transform.position = currentPos;
                airAtomic.gameObject.SetActive(false);
                isExplode = false;
            });
    }
}
