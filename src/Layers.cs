/*
 * Sorting layer names; BulletTesla uses Tower, and Enemy explosions use HUD.
 */
using UnityEngine;

public class Layers {
	//Layer sort order
	public const string LAYER_SORT_TOWER 	= "Tower";
	public const string LAYER_SORT_HUD 		= "HUD";
	public const string LAYER_SORT_ENEMIES 	= "Enemies";
}
