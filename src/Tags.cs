/*
 * Tag strings for enemy and tower game objects.
 */
using UnityEngine;

public class Tags {
	public const string ENEMY = "Enemy";
	public const string TOWER = "Tower";
}
