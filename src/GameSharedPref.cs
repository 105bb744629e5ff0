using System;
using System.Collections.Generic;
using System.Linq;
using Rooster;
using UnityEngine;

public class GameSharedPref
{
	public static void SaveTower(string tower)
	{
		PlayerPrefs.SetString("tower_power", tower);
	}

	public static TowerData GetTowerData()
	{
		return LevelLoader.ParserDataFromJsonString<TowerData>(PlayerPrefs.GetString("tower_power"));
	}

	public static bool IsFirst()
	{
		return PlayerPrefs.GetInt("first") == 0;
	}

	public static void SetFirst()
	{
		PlayerPrefs.SetInt("first", 1);
	}

	public static void SetTowerSelection(string tower)
	{
		string text = PlayerPrefs.GetString("tower_selection");
		if (string.IsNullOrEmpty(text))
		{
			text += tower;
			PlayerPrefs.SetString("tower_selection", text);
			return;
		}
		else
		{
			List<string> list = text.Split(';').ToList<string>();
			if (!list.Contains(tower))
			{
				text = text + ";" + tower;
				PlayerPrefs.SetString("tower_selection", text);
			}
		}
		D.Log(PlayerPrefs.GetString("tower_selection"));
	}

	public static void RemoveTowerSelection(string tower)
	{
		string text = PlayerPrefs.GetString("tower_selection");
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		List<string> list = text.Split(';').ToList<string>();
		list.Remove(tower);
		PlayerPrefs.SetString("tower_selection", string.Join(";", list.ToArray()));
	}

	public static List<string> GetTowerSelectionList()
	{
		return PlayerPrefs.GetString("tower_selection").Split(';').ToList<string>();
	}

	public static void SetCoin(int coin)
	{
		int num = PlayerPrefs.GetInt("coin");
		num += coin;
		if (num <= 0)
		{
			num = 0;
		}
		PlayerPrefs.SetInt("coin", num);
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
		int num = PlayerPrefs.GetInt("max_level", 0);
		num++;
		PlayerPrefs.SetInt("max_level", num);
	}

	public static int GetMaxLevel()
	{
		return PlayerPrefs.GetInt("max_level");
	}

	public static void SetTowerBuy(string towerName)
	{
		string text = PlayerPrefs.GetString("tower_buy");
		if (string.IsNullOrEmpty(text))
		{
			text += towerName;
			PlayerPrefs.SetString("tower_buy", text);
			return;
		}
		else
		{
			List<string> list = text.Split(';').ToList<string>();
			if (!list.Contains(towerName))
			{
				text = text + ";" + towerName;
				PlayerPrefs.SetString("tower_buy", text);
			}
		}
		D.Log(PlayerPrefs.GetString("tower_buy"));
	}

	public static List<string> GetTowerBuyList()
	{
		return PlayerPrefs.GetString("tower_buy").Split(';').ToList<string>();
	}

	public static bool IsTowerBuy(string towerName)
	{
		return GetTowerBuyList().SingleOrDefault((string d) => d == towerName) != null;
	}

	public static void ResetGame()
	{
		GameSharedPref.ResetGame(true);
	}

	public static void ResetGame(bool isReload)
	{
		PlayerPrefs.SetInt("max_level", 0);
		PlayerPrefs.SetString("tower_buy", string.Empty);
		PlayerPrefs.SetString("tower_selection", string.Empty);
		PlayerPrefs.SetInt("coin", 0);
		GameSharedPref.SetCoin(500);
		GameSharedPref.SetTowerBuy("TowerMachine");
		GameSharedPref.SetTowerSelection("TowerMachine");
		GameSharedPref.ResetStar();
		AchivementManager.Instance.ResetAchievement();
		if (isReload)
		{
			Application.LoadLevel("WorldScene");
		}
	}

	public static void PassLevel()
	{
		if (GetCurrentLevel() == GetMaxLevel() + 1 && GetMaxLevel() < 40)
		{
			GameSharedPref.SetMaxLevel();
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
		int num = (GetStar(GetCurrentLevel()) < star) ? star : GetStar(GetCurrentLevel());
		PlayerPrefs.SetInt("level" + GetCurrentLevel() + "_star", num);
	}

	public static int GetStar(int level)
	{
		return PlayerPrefs.GetInt("level" + level + "_star", 0);
	}

	public static void ResetStar()
	{
		for (int i = 1; i <= 40; i++)
		{
			PlayerPrefs.DeleteKey("level" + i + "_star");
		}
	}

	public static void SaveScore(float score)
	{
		float num = PlayerPrefs.GetFloat("total_score") + score;
		PlayerPrefs.SetFloat("total_score", num);
	}

	public static float GetTotalScore()
	{
		return PlayerPrefs.GetFloat("total_score");
	}

	public static void SaveTotalStar()
	{
		int num = 0;
		for (int i = 1; i <= 40; i++)
		{
			num += GetStar(i);
		}
		PlayerPrefs.SetInt("total_star", num);
		if (num > 0)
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
		return coin > 0 && GetCoin() > coin;
	}
}
