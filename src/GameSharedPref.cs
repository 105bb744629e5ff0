/*
 * Keeps the player's progress in PlayerPrefs through static getters and setters: coins, level
 * progress, per-level stars, score totals, flags and tower lists. Tower purchases and selections
 * are each stored as one string joined with ';', read back by splitting, and appended only when
 * the name is not already there. Coins and total score accumulate rather than being overwritten,
 * and stars keep the best result per level. ResetGame clears progress in a fixed order and seeds
 * the starting coins and tower. PassLevel and SetStar both read the current level, so
 * SetCurrentLevel must be called before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rooster;
using UnityEngine;

public class GameSharedPref
{
	public static void SaveTower(string tower)
	{
		// Stored as a JSON string; GetTowerData deserializes it back into a TowerData.
		PlayerPrefs.SetString("tower_power", tower);
	}

	public static TowerData GetTowerData()
	{
		return LevelLoader.ParserDataFromJsonString<TowerData>(PlayerPrefs.GetString("tower_power"));
	}

	public static bool IsFirst()
	{
		// A missing key reads as 0, so this stays true until SetFirst stores 1.
		return PlayerPrefs.GetInt("first") == 0;
	}

	public static void SetFirst()
	{
		PlayerPrefs.SetInt("first", 1);
	}

	public static void SetTowerSelection(string tower)
	{
		string towers = PlayerPrefs.GetString("tower_selection");
		// With no stored list, the name becomes the whole string, so there is no leading ';'.
		if (string.IsNullOrEmpty(towers))
		{
			towers += tower;
			PlayerPrefs.SetString("tower_selection", towers);
			return;
		}
		else
		{
			List<string> list = towers.Split(';').ToList();
			// An exact, case-sensitive match against the split entries keeps each name stored at
			// most once.
			if (!list.Contains(tower))
			{
				towers = towers + ";" + tower;
				PlayerPrefs.SetString("tower_selection", towers);
			}
		}
		D.Log(PlayerPrefs.GetString("tower_selection"));
	}

	public static void RemoveTowerSelection(string tower)
	{
		string towers = PlayerPrefs.GetString("tower_selection");
		if (string.IsNullOrEmpty(towers))
		{
			return;
		}
		List<string> list = towers.Split(';').ToList();
		// Remove drops only the first match; removing the last entry saves an empty string.
		list.Remove(tower);
		PlayerPrefs.SetString("tower_selection", string.Join(";", list.ToArray()));
	}

	public static List<string> GetTowerSelectionList()
	{
		// An empty stored value splits into a list holding one empty string, not an empty list.
		return PlayerPrefs.GetString("tower_selection").Split(';').ToList();
	}

	public static void SetCoin(int coin)
	{
		int total = PlayerPrefs.GetInt("coin");
		total += coin;
		// The argument is a delta, and the balance is clamped at zero: 30 stored plus -50 gives
		// -20, which is saved as 0.
		if (total <= 0)
		{
			total = 0;
		}
		PlayerPrefs.SetInt("coin", total);
	}

	public static int GetCoin()
	{
		return PlayerPrefs.GetInt("coin");
	}

	public static void SetCurrentMode(int mode)
	{
		PlayerPrefs.SetInt("mode", mode);
	}

	public static int GetCurrentMode()
	{
		return PlayerPrefs.GetInt("mode");
	}

	public static void SetCurrentLevel(int level)
	{
		PlayerPrefs.SetInt("current_level", level);
	}

	public static int GetCurrentLevel()
	{
		return PlayerPrefs.GetInt("current_level");
	}

	public static void SetMaxLevel()
	{
		int maxLevel = PlayerPrefs.GetInt("max_level", 0);
		// Each call advances the unlocked level by one rather than setting a given value.
		maxLevel++;
		PlayerPrefs.SetInt("max_level", maxLevel);
	}

	public static int GetMaxLevel()
	{
		return PlayerPrefs.GetInt("max_level");
	}

	public static void SetTowerBuy(string towerName)
	{
		string towers = PlayerPrefs.GetString("tower_buy");
		if (string.IsNullOrEmpty(towers))
		{
			towers += towerName;
			PlayerPrefs.SetString("tower_buy", towers);
			return;
		}
		else
		{
			List<string> list = towers.Split(';').ToList();
			if (!list.Contains(towerName))
			{
				towers = towers + ";" + towerName;
				PlayerPrefs.SetString("tower_buy", towers);
			}
		}
		D.Log(PlayerPrefs.GetString("tower_buy"));
	}

	public static List<string> GetTowerBuyList()
	{
		return PlayerPrefs.GetString("tower_buy").Split(';').ToList();
	}

	public static bool IsTowerBuy(string towerName)
	{
		// SingleOrDefault throws if the name appears more than once; the Contains check in
		// SetTowerBuy keeps entries unique.
		return GetTowerBuyList().SingleOrDefault(d => d == towerName) != null;
	}

	public static void ResetGame()
	{
		ResetGame(true);
	}

	public static void ResetGame(bool isReload)
	{
		PlayerPrefs.SetInt("max_level", 0);
		PlayerPrefs.SetString("tower_buy", string.Empty);
		PlayerPrefs.SetString("tower_selection", string.Empty);
		// Coin is zeroed first because SetCoin adds to the stored value, so the balance ends at
		// exactly 500. The tower strings were emptied above, so the next two calls take their
		// empty branch and store just the starting tower.
		PlayerPrefs.SetInt("coin", 0);
		SetCoin(500);
		SetTowerBuy("TowerMachine");
		SetTowerSelection("TowerMachine");
		ResetStar();
		AchivementManager.Instance.ResetAchievement();
		if (isReload)
		{
			Application.LoadLevel("WorldScene");
		}
	}

	public static void PassLevel()
	{
		// Unlocks only when the level just played is the next locked one. With max 3, finishing
		// level 4 raises max to 4, while replaying level 2 changes nothing. The cap stops growth
		// at Constants.MAX_LEVEL.
		if (GetCurrentLevel() == GetMaxLevel() + 1 && GetMaxLevel() < Constants.MAX_LEVEL)
		{
			SetMaxLevel();
		}
	}

	public static bool IsTutorial()
	{
		return PlayerPrefs.GetInt("tutorial") == 0;
	}

	public static void SetTutorial()
	{
		PlayerPrefs.SetInt("tutorial", 1);
	}

	public static void SetStar(int star)
	{
		// Keeps the best result for the current level: with 2 stored, a new 1 keeps 2 and a new 3
		// stores 3.
		int maxStar = (GetStar(GetCurrentLevel()) < star) ? star : GetStar(GetCurrentLevel());
		PlayerPrefs.SetInt("level" + GetCurrentLevel() + "_star", maxStar);
	}

	public static int GetStar(int level)
	{
		return PlayerPrefs.GetInt("level" + level + "_star", 0);
	}

	public static void ResetStar()
	{
		for (int i = 1; i <= Constants.MAX_LEVEL; i++)
		{
			PlayerPrefs.DeleteKey("level" + i + "_star");
		}
	}

	public static void SaveScore(float score)
	{
		// Adds to the running total instead of replacing it.
		float total = PlayerPrefs.GetFloat("total_score") + score;
		PlayerPrefs.SetFloat("total_score", total);
	}

	public static float GetTotalScore()
	{
		return PlayerPrefs.GetFloat("total_score");
	}

	public static void SaveTotalStar()
	{
		// Sums the stars of levels 1 through Constants.MAX_LEVEL and caches the sum under its own
		// key. It reports through GPSManager only when the sum is positive.
		int total = 0;
		for (int i = 1; i <= Constants.MAX_LEVEL; i++)
		{
			total += GetStar(i);
		}
		PlayerPrefs.SetInt("total_star", total);
		if (total > 0)
		{
			GPSManager.Instance.PutStar();
		}
	}

	public static int GetTotalStar()
	{
		return PlayerPrefs.GetInt("total_star");
	}

	public static void SetHacked()
	{
		PlayerPrefs.SetInt("hacked", 1);
	}

	public static bool IsHacked(int coin)
	{
		// True only for a positive amount that the stored balance exceeds; a zero or negative
		// amount gives false.
		return coin > 0 && GetCoin() > coin;
	}
}
