/*
 * Drives a pooled enemy: it follows a waypoint path as a DOTween tween whose duration is the speed
 * field, plays directional animations from waypoint z codes, tracks hit points with a briefly
 * shown bar, and handles death, reaching the finish, slowing and bridge sorting. Towers hear about
 * it through Targetable detection callbacks. A jeep spawns hidden riders that travel with it and
 * are revealed when it dies, or despawned when it reaches the finish. OnEnable and OnDisable reset
 * state so instances can be reused from the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Rooster;
using PathologicalGames;
using DG.Tweening;

public class Enemy : MonoBehaviour {
	public string enemyName;
	public float HP;
	public float HPPool{ get; set;}
	public float HPBegin{ get; set;}
	public float speed;
	public float speedPool{ get; set;}
	public float coin;
	public float[] points;
	public bool IsSlow{ get; set;}
	public bool IsJeep;
	public int numberEnemyInJeep;
	public EnemyType enemyType;
	public EnemySoundType enemySoundType;
	public Transform explosionDie;
	[Header("Tên title achievement")]
	public string nameAchievement;

	Targetable target;
	Tower tower;

	Renderer panelHP;
	Renderer bar;
	tk2dSpriteAnimator anim;
	tk2dSprite spriteMain;

	[HideInInspector]
	public Transform enmTrans;
	Vector3 scaleHP;
	bool IsDie;
	WaitForSeconds waitHideHP = new WaitForSeconds(1.0f);
	int point;

	[HideInInspector]
	public int sortOrderBegin;
	
	private Vector3 posJeep;

	private List<Enemy> childEnemies = new List<Enemy>();
	
	public Tweener tween{ get; set;}
	
	void Awake () {
		spriteMain = GetComponent<tk2dSprite>();
		anim = GetComponent<tk2dSpriteAnimator>();
		enmTrans = transform;
		// Keeps the inspector HP so OnDisable can undo what AddHP does to HP.
		HPBegin = HP;

        sortOrderBegin = spriteMain.SortingOrder;
	}

	// Use this for initialization
	void Start () {
		target = GetComponent<Targetable>();
		// Each detecting source must carry a Tower component, which is told when this enemy enters
		// or leaves range.
		target.AddOnDetectedDelegate(OnDetected);
		target.AddOnNotDetectedDelegate(OnNotDetected);
	}

	void OnDetected(TargetTracker source) {
		Tower t = source.GetComponent<Tower>();
		t.Detected(this);
	}

	void OnNotDetected(TargetTracker source) {
		Tower t = source.GetComponent<Tower>();
		t.Removed(this);
	}

	void OnEnable () {
		HPPool = HP;
		speedPool = speed;
		IsDie = false;
		// Reward points follow difficulty: in mode 2 this reads points[1].
		point = (int)points[GameSharedPref.GetCurrentMode() - 1];

		if(enemyType != EnemyType.Flying) {
			sortOrderBegin = 0;
			spriteMain.SortingOrder = 0;
		}
	}

	void OnDisable () {
		StopAllCoroutines();
		// Restores pooled values so the next spawn starts with no tweens, no slow, full speed and
		// the original HP, and sends the attached HP bar back to its pool.
		DOTween.Kill(enmTrans, false);
		IsSlow = false;
		speedPool = speed;
		HP = HPBegin;
		
		if(panelHP != null) {
			PoolUtils.Despawn(panelHP.transform);
		}
	}

	public void EnemyMove (WayPointEnemy waypoint) {
		Holoville.HOTween.Path.HOPath path = waypoint.hoPath;

		//Move ground
		if(enemyType == EnemyType.Ground) {
			// Ground waypoints carry a direction code in z, read here and at every waypoint
			// change, while the copied points drop z to 0 so the sprite stays on the plane.
			ChangeDirection(path.Points[0]);
			Vector3[] vs = new Vector3[path.Points.Length];
			for(int i = 0 ; i < path.Points.Length; i++) {
				vs[i] = new Vector3(path.Points[i].x, path.Points[i].y, 0);
			}
			// The second argument is a duration, so a larger speedPool makes a slower enemy.
			tween = enmTrans.DOPath(vs, speedPool, PathType.Linear, PathMode.Ignore, 10, Color.green).OnWaypointChange((int way) => {
					Vector3 v = path.Points[way];
					ChangeDirection(v);
				}).SetEase(Ease.Linear);
		} 
		
		//Move flying
		else {
			// Flying enemies follow a smooth curve and turn to look slightly ahead instead of
			// switching animations.
			tween = enmTrans.DOPath(path.Points, speedPool, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.green)
				.SetLookAt(0.01f).OnWaypointChange((int way) => {
					
				}).SetEase(Ease.Linear);
		}

		
		// Clears any slow before riders are spawned.
		tween.timeScale = 1;
		SpawnJeepRiders(waypoint);
	}

	/// <summary>
	/// Codes 1 to 4 mean up, right, left and down, and 5 to 8 are diagonals; z is truncated, so 3.9
	/// counts as 3, and any other code leaves the current animation playing.
	/// </summary>
	public void ChangeDirection(Vector3 p) {
	    if ((int)p.z == 4) {
	        anim.Play(enemyName + "_down");
	    }
	    else if ((int)p.z == 3) {
	        anim.Play(enemyName + "_left");
	    }
	    else if ((int)p.z == 2) {
	        anim.Play(enemyName + "_right");
	    }
	    else if ((int)p.z == 1) {
	        anim.Play(enemyName + "_up");
	    }
		else if ((int)p.z == 5) {
			anim.Play(enemyName + "_cross_right_up");
		}
		else if ((int)p.z == 7) {
			anim.Play(enemyName + "_cross_left_up");
		}
		else if ((int)p.z == 8) {
			anim.Play(enemyName + "_cross_left_down");
		}
		else if ((int)p.z == 6) {
			anim.Play(enemyName + "_cross_right_down");
		}
	}


	public void VisibleHpBar(bool visible) {
		panelHP.enabled	= visible;
		bar.enabled 	= visible;
	}
	
	/// <summary>
	/// Must run before ShowHP, which uses both renderers; the bar starts hidden.
	/// </summary>
	public void SetHpBar(GameObject panelHP, tk2dClippedSprite bar) {
		this.panelHP 	= panelHP.GetComponent<Renderer>();
		this.bar 		= bar.GetComponent<Renderer>();
		VisibleHpBar(false);
	}
	
	public void ShowHP() {
		VisibleHpBar(true);
		UpdateHpBar();

	    // Each hit restarts the one-second hide timer, and the coroutine is only started while the
	    // object is active.
	    StopCoroutine("HideHP");
	    if(gameObject.activeSelf) {
			StartCoroutine("HideHP");
		}
	}

	IEnumerator HideHP () {
		yield return waitHideHP;
		VisibleHpBar(false);
	}
	
	public void UpdateHpBar () {
		// Bar width is the remaining share of maximum HP: 30 of 120 gives an x scale of 0.25.
		float p = HPPool / HP;
		scaleHP.x 	= p;
		scaleHP.y 	= 1;
		bar.transform.localScale = scaleHP;
	}
	
	public void UpdateHPDirect (float damage) {
		HPPool -= damage;
		ShowHP();
		// IsDie keeps a second hit in the same frame from paying the rewards twice.
		if(HPPool <= 0 && !IsDie) {
			IsDie = true;
			EnemyDieHP();
		}
	}

	public void UpdateHPTower (Tower tower) {
		HPPool -= tower.attackPool;
		ShowHP();
		if(HPPool <= 0 && !IsDie) {
			IsDie = true;
			EnemyDieHP ();
			// Only tower kills feed the coin value to the atomic bomb.
			AtomicBomb.Instance.UpdateAtomic((int)coin);
		}
	}

	void EnemyDieHP () {
		// Riders are freed before EnemyDie despawns the jeep, and the coin popup is placed before
		// the despawn.
		ReleaseJeepRiders();
		HUDCoin.Spawn(enmTrans, coin);
		EnemyDie ();
		GameManager.Instance.UpdateCostGame((int)coin);
		GameManager.Instance.UpdatePoint(point);

		if(LevellManager.Instance.IsTimerMode) {
			ModeTimer.Instance.UpdateNumberKill();
		}

		AchivementManager.Instance.AddObject(nameAchievement);
		AchivementManager.Instance.AddObject("objects");
	}
	
	public void AddHP (float hp) {
		// Raising HP with HPPool keeps the bar ratio relative to the new maximum.
		HPPool += hp;
		HP	= HPPool;
	}
	
	public void OnActive () {
		spriteMain.GetComponent<Renderer>().enabled = true;
		spriteMain.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void OnDeActive () {
		// Riders in a jeep use this, so they are not drawn and their collider is off.
		spriteMain.GetComponent<Renderer>().enabled = false;
		spriteMain.GetComponent<BoxCollider>().enabled = false;
	}
	
	
	public void ChangeSpeed(float speedChange) {
		// Only changes the duration used by the next EnemyMove; ResetSpeed changes the running
		// tween's rate.
		speedPool = speedChange;
	}

	public void ResetSpeed (float speedChange) {
		tween.timeScale = speedChange;
	}

	void OnTriggerEnter (Collider col) {
	    string tag = col.tag;
	    // Reaching the finish costs a life in wave mode, despawns any riders and the enemy, and
	    // pays no reward.
	    if (string.Equals(tag, "Finish", System.StringComparison.Ordinal)) {
			if(LevellManager.Instance.IsWaveMode) {
				ModeWave.Instance.UpdateLife();
			} 
			
	        if (IsJeep) {
	            RemoveJeeper();
	        } 
			
			DOTween.Kill(enmTrans, false);
			PoolUtils.Despawn(enmTrans);
			SettingManager.Instance.Vibrate();
			
	    }

	    //cau tren song
	    else if (string.Equals(tag, "UpBridge", System.StringComparison.Ordinal)) {
		    // Bridge triggers move ground units and their riders to sorting order 0, -2 or 5;
		    // flying enemies keep theirs.
		    if (enemyType != EnemyType.Flying) {
			    spriteMain.SortingOrder = 0;
			    SortJeepRiders(0);
		    }
	    }
	    //cau duoi song
	    else if (string.Equals(tag, "DownBridge", System.StringComparison.Ordinal)) {
		    if (enemyType != EnemyType.Flying) {
			    spriteMain.SortingOrder = -2;
			    SortJeepRiders(-2);
		    }
	    }
	    else if (string.Equals(tag, "TopBridge", System.StringComparison.Ordinal)) {
		    if (enemyType != EnemyType.Flying) {
			    spriteMain.SortingOrder = 5;
			    SortJeepRiders(5);
		    }
	    }
	}
	

	public void EnemyDie () {
		DOTween.Kill(enmTrans, false);
		
		if(explosionDie != null) {
			Explosion explosion = PoolUtils.Spawn<Explosion>(explosionDie, enmTrans.position, Quaternion.identity);
			explosion.gameObject.Sort(Layers.LAYER_SORT_HUD);
		}
		
		PoolUtils.Despawn(enmTrans);
		TowerSound.Instance.PLaySoliderDead(enemySoundType);
	}
	
	public void UpdateSlow(Tower tower) {
		// A slow already running is neither stacked nor extended.
		if(IsSlow) {
			return;
		}
		
		// Kept so EndSlow can read the slow's length from this tower.
		this.tower = tower;
		IsSlow = true;
		// 0.4 plays the tween at 40% rate, and riders in a jeep get the same rate.
		tween.timeScale = 0.4f;

		if(IsJeep) {
			foreach (Enemy child in childEnemies) {
				child.UpdateTimeScale(0.4f);
			}
		}
		
		if(gameObject.activeSelf) {
		    StopCoroutine("EndSlow");
		    StartCoroutine("EndSlow");
		}
	}

	IEnumerator EndSlow () {
		yield return new WaitForSeconds(tower.timeImpactPool);
		tween.timeScale = 1;
		
		if(IsJeep) {
			foreach (Enemy child in childEnemies) {
				child.UpdateTimeScale(1.0f);
			}
		}
		
		IsSlow = false;
	}
	
	public void UpdateImpact(Tower tower) {
		if(gameObject.activeSelf) {
			UpdateHPTower(tower);
		}
	}

	public void UpdateTimeScale (float timeScale) {
		tween.timeScale = timeScale;
	}
	
//////////Jeeper
	public void SpawnJeepRiders(WayPointEnemy wayPoint) {
		if(!IsJeep) {
			return;
		}

		// Each rider is offset by i*0.18 on x and i*0.2 on y, so three riders start at +0,
		// +0.18/+0.2 and +0.36/+0.4.
		for(int i = 0; i < numberEnemyInJeep;i++) {
			posJeep.x = enmTrans.position.x + i*0.18f;
			posJeep.y = enmTrans.position.y + i*0.2f;

			Enemy child = PoolUtils.Spawn<Enemy>("[Enemy]runner_1", posJeep, Quaternion.identity);
			child.EnemyMove(wayPoint);

			// The bar spawns at the path origin, but Follow moves it onto the rider at once.
			HPFollow hpFollow = PoolUtils.Spawn<HPFollow>("HpBar", wayPoint.hoPath.transform.position, Quaternion.identity);
			hpFollow.Follow(child);
			child.OnDeActive();
			childEnemies.Add(child);
		}
	}

	public void ReleaseJeepRiders() {
		if(!IsJeep) {
			return;
		}

		for(int i = 0; i < childEnemies.Count;i++) {
			childEnemies[i].OnActive();
			// Matches the rider's pace to the jeep: rider speed 20 and jeep speedPool 10 give a
			// timeScale of 2, so a 20-second path plays like a 10-second one.
			childEnemies[i].ResetSpeed(childEnemies[i].speed/speedPool);
		}
		childEnemies.Clear();
	}

	public void SortJeepRiders(int sort) {
		if(!IsJeep) {
			return;
		}
		
		for(int i = 0; i < childEnemies.Count;i++) {
			childEnemies[i].spriteMain.SortingOrder = sort;
		}
	}

	public void RemoveJeeper () {
		if(!IsJeep) {
			return;
		}

		for(int i = 0; i < childEnemies.Count;i++) {
			// Renderer and collider are turned back on first, so the pooled rider comes back
			// visible.
			childEnemies[i].OnActive();
			PoolUtils.Despawn(childEnemies[i].transform);
		}
		childEnemies.Clear();
	}
}
