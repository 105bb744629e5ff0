/*
 * Keeps grid-display and vibration settings in PlayerPrefs and shows or hides every object tagged
 * "SelectArea" to match the grid style. Init must run first to collect those objects.
 */
using UnityEngine;
using Rooster;

public class SettingManager : MonoBehaviour {

	public const int HIDE_GRID = 0, DRAG_GRID = 1, ALWAY_GRID = 2;
	
	private static SettingManager instance;


	
	public static SettingManager Instance {
		get {
			if (instance == null) {
				GameObject settingManagerObj = new GameObject ("[SettingManager]");
				settingManagerObj.AddComponent<SettingManager>();
				instance = GameObject.FindObjectOfType<SettingManager> ();
			}
			return instance;
		}
	}

	private GameObject[] grids;

	public void Init ()
	{
		grids = GameObject.FindGameObjectsWithTag ("SelectArea");
		HideGrid ();
	}

	public void ShowGrid ()
	{
		if (GetGridStyle () == DRAG_GRID) {
			// Drag style shows the grid at sort order 2 and hide style at -5, while always style
			// leaves it as SetGrid set it.
			ActiveGrid(true, 2);
		} else if (GetGridStyle () == HIDE_GRID) {
			ActiveGrid(true, -5);
		}
	}
	
	public void HideGrid ()
	{
		if (GetGridStyle () == DRAG_GRID || GetGridStyle () == HIDE_GRID) {
			ActiveGrid(false);
		}
	}
	
	public void ActiveGrid (bool active)
	{
		// -100 is a marker that keeps each sprite's current sort order.
		ActiveGrid (active, -100);
	}

	public void ActiveGrid (bool active, int sortOrder)
	{
		foreach (GameObject obj in grids) {
			obj.SetActive (active);
			if (sortOrder != -100) {
				obj.GetComponent<tk2dSprite>().SortingOrder = sortOrder;		
			}
		}
	}

	public bool IsHide {
		get {
			return GetGridStyle () == HIDE_GRID;
		}
	}

	public bool IsOnDrag {
		get {
			return GetGridStyle () == DRAG_GRID;
		}
	}

	public bool IsAlways {
		get {
			return GetGridStyle () == ALWAY_GRID;
		}
	}

	public void Vibrate () {
		if (VibrateOn ())
			Handheld.Vibrate ();
	}

	public void SetGrid (int style)
	{
		PlayerPrefs.SetInt ("setting_grid", style);
		// PlayerPrefs is written even before Init, but the grids are only touched once Init has
		// filled the array.
		if (grids != null && grids.Length > 0) {
			switch (style) {
				case HIDE_GRID:
				case DRAG_GRID:
					HideGrid();
					break;
				case ALWAY_GRID:
					ActiveGrid(true, 2);
					break;
			}
		}
	}

	public int GetGridStyle ()
	{
		// An unset key reads as 0, so the default style is HIDE_GRID.
		return PlayerPrefs.GetInt ("setting_grid");
	}
	
	public void SetVibrate (int type)
	{
		PlayerPrefs.SetInt ("setting_vibrate", type);
		
	}
	
	public bool VibrateOn ()
	{
		// Only 1 counts as on, and an unset key reads as 0, so vibration starts off.
		return PlayerPrefs.GetInt ("setting_vibrate") == 1;
	}
}
