/*
 * Spawns each level's enemy waves along named paths and moves from wave to wave. Spawn stores the
 * waves, starts the first one and launches a once-a-second check. NextWave schedules one coroutine
 * per enemy and sets troopNumber to the wave's total, and each spawn coroutine lowers it by one.
 * When it reaches zero and no objects tagged Enemy remain, the next wave starts two seconds later.
 * After the last wave, wave mode ends in a win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rooster;
using Holoville.HOTween;
using Holoville.HOTween.Path;
using DG.Tweening;

[System.Serializable]
public class WayPointEnemy {
	public HOPath hoPath;
	public ArrowManager.DirectionArrow arrow;
}

[System.Serializable]
public class	Point {
	public EnemyDirection	direction;
	public int way;
}

public class MapManager : MonoBehaviour {

	private static MapManager instance;

	public Transform spawner;
	public Transform hpFollow;
	public List<WayPointEnemy> points;
	public List<WayPointEnemy> pointFly;

	LevelData.Wave[] waves;
	int indexSpawn;
	int troopNumber;

	public static MapManager Instance {
		get { 
			if (instance == null) 
				instance = FindObjectOfType<MapManager>();
			return instance;
		}
	}

	public void Spawn (LevelData.Wave[] waves) {
		this.waves = waves;
		indexSpawn = 0;
		NextWave (indexSpawn);
		StartCoroutine ("CheckEndWave");
	}

	void NextWave (int index) {
		if (LevellManager.Instance.IsWaveMode)
			ModeWave.Instance.UpdateWave (index + 1);
		LevelData.Wave wave = waves[index];
		troopNumber = 0;
		float time = 0;
		// Each enemy's delay is time_start plus its index times time_loop, so a troop with
		// time_start 2, time_loop 1.5 and number 3 spawns at 2, 3.5 and 5 seconds after the wave
		// starts.
		foreach (LevelData.Troop item in wave.troops) {
			for (int i = 0; i < item.number; i ++) {
				if (i == 0)
					time = item.time_start;
				else
					time = item.time_start + i * item.time_loop;

				Enemy enm = GameManager.Instance.enemies.SingleOrDefault(d => d.enemyName == item.name);
				
				if (enm.enemyType == EnemyType.Walking)
					StartCoroutine (SpawnEnemyWalk (enm, time, item, i));
				else if (enm.enemyType == EnemyType.Flying)
					StartCoroutine (SpawnEnemyFly (enm, time, item, i));
			}
			troopNumber += item.number;
		}
	}

	IEnumerator CheckEndWave () {
		while (true) {
			yield return new WaitForSeconds(1);
			if (troopNumber <= 0 && GameObject.FindGameObjectsWithTag("Enemy").Length == 0) {
				// Setting the count to 1 keeps this check from firing again during the two-second
				// wait; NextWave then resets it to the new wave's total.
				troopNumber = 1;
				StartCoroutine ("CheckNextSpawn");
			}
		}
	}

	IEnumerator CheckNextSpawn () {
		yield return new WaitForSeconds(2);
		indexSpawn ++;
		if (indexSpawn < waves.Length)
			NextWave (indexSpawn);
		else if (LevellManager.Instance.IsWaveMode) {
			GameManager.Instance.Winning();
		} else
			StopCoroutine ("CheckEndWave");
	}

	public IEnumerator SpawnEnemyWalk (Enemy enemy, float time, LevelData.Troop troop, int index) {
		yield return new WaitForSeconds(time);
		// The troop's path is a semicolon-separated list of path names. Only names found in points
		// are kept, and one of them is picked at random, since the integer Random.Range excludes
		// its upper bound.
		string[] paths = troop.path.Split(';');
		List<WayPointEnemy> listWays = new List<WayPointEnemy>();
		for (int i = 0; i < paths.Length; i ++) {
			WayPointEnemy wayP = points.SingleOrDefault(d => d.hoPath.name == paths[i]);
			if (wayP != null)
				listWays.Add (wayP);
		}

		WayPointEnemy waypoint = listWays[Random.Range(0, listWays.Count)];

		Enemy enm = PoolUtils.Spawn<Enemy>(enemy.transform, waypoint.hoPath.transform.position, Quaternion.identity);
		enm.EnemyMove(waypoint);

		HPFollow follow = PoolUtils.Spawn<HPFollow>(hpFollow, waypoint.hoPath.transform.position, Quaternion.identity);
		follow.Follow (enm);
		troopNumber --;

		// Only the first enemy of each troop gets the deploy arrow.
		if (index == 0)
			ArrowManager.Instance.FollowTroopDeploy (enm.transform, waypoint.arrow);

		listWays = null;
	}

	public IEnumerator SpawnEnemyFly (Enemy enemy, float time, LevelData.Troop troop, int index) {
		yield return new WaitForSeconds(time);
		WayPointEnemy waypoint = pointFly[Random.Range(0, pointFly.Count)];
		
		Enemy enm = PoolUtils.Spawn<Enemy>(enemy.transform, waypoint.hoPath.transform.position, Quaternion.identity);
		enm.EnemyMove(waypoint);

		HPFollow follow = PoolUtils.Spawn<HPFollow>(hpFollow, waypoint.hoPath.transform.position, Quaternion.identity);
		follow.Follow (enm);
		troopNumber --;

		if (index == 0)
			ArrowManager.Instance.FollowTroopDeploy (enm.transform, waypoint.arrow);
	}

	/// <summary>
	/// disable circle info tower
	/// </summary>
	void OnMouseDown () {
		CircleTool.Instance.RemoveParent ();
	}

	public int GetIndexSpawn () {
		return indexSpawn;
	}
}
