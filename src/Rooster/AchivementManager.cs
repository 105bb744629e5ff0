/*
 * Keeps achievement progress in PlayerPrefs under "achie_" plus the title, so tiers that share a
 * title read one number. A match collects counts and highest levels in two in-memory maps, and
 * CheckAchievement folds them into the saved values, then reloads every tier's currentNumber. A
 * claimed tier is a flag set to 1 under "achie_passed_", its title and its id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rooster
{
/// <summary>One tier (id) of an achievement (title), as listed in Resources/achievements.</summary>
[Serializable]
public class AchivementGame
{
    public string title;
    public int id;
    public string description;
    public int maxNumber;
    public int coinReward;
    public string aGoogleGame;
    public int currentNumber;
}

/// <summary>
/// Achievement progress: a match's objects are counted from ClearObjectList and folded into the
/// progress saved in PlayerPrefs by CheckAchievement; claimed rewards are saved there too.
/// </summary>
public class AchivementManager : SingletonGame<AchivementManager>
{
    public List<AchivementGame> achieList;
    readonly Dictionary<string, int> objects = new Dictionary<string, int>();
    readonly Dictionary<string, int> levels = new Dictionary<string, int>();

    void Awake()
    {
        // The tier list comes from the "achievements" text resource; Load then gives each tier its
        // saved progress.
        achieList = LevelLoader.ParserDataFromTxtFile<List<AchivementGame>>("achievements");
        Load();
    }

    void Load()
    {
        foreach (var a in achieList) a.currentNumber = PlayerPrefs.GetInt("achie_" + a.title);
    }

    public void ClearObjectList()
    {
        objects.Clear();
        levels.Clear();
    }

    public void AddObject(string name)
    {
        int n;
        // TryGetValue leaves n at 0 for a name not yet seen, so the first call stores 1.
        objects.TryGetValue(name, out n);
        objects[name] = n + 1;
    }

    /// <summary>Records a level reached: the progress becomes the highest level.</summary>
    public void AddObject(string name, int level)
    {
        int n;
        levels.TryGetValue(name, out n);
        levels[name] = Math.Max(n, level);
    }

    public void AddObjectAndCheck(string name)
    {
        AddObject(name);
        CheckAchievement();
    }

    public void CheckAchievement()
    {
        // Counts add to the saved total: a saved 5 plus 3 from this match saves 8.
        foreach (var p in objects) PlayerPrefs.SetInt("achie_" + p.Key, PlayerPrefs.GetInt("achie_" + p.Key) + p.Value);
        // Levels keep the higher value: a saved 4 and a 6 from this match save 6, while a lower
        // level changes nothing.
        foreach (var p in levels) PlayerPrefs.SetInt("achie_" + p.Key, Math.Max(PlayerPrefs.GetInt("achie_" + p.Key), p.Value));
        // Emptying the maps stops a second call from adding this match's counts again.
        ClearObjectList();
        Load();
    }

    public bool IsPassed(string title, int id)
    {
        return PlayerPrefs.GetInt("achie_passed_" + title + "_" + id) == 1;
    }

    public void SetPassedAchievement(string title, int id)
    {
        PlayerPrefs.SetInt("achie_passed_" + title + "_" + id, 1);
    }

    public string GetDescription(string title)
    {
        return achieList.Find(a => a.title == title).description;
    }

    public void ResetAchievement()
    {
        foreach (var a in achieList)
        {
            PlayerPrefs.DeleteKey("achie_" + a.title);
            PlayerPrefs.DeleteKey("achie_passed_" + a.title + "_" + a.id);
        }
        ClearObjectList();
        Load();
    }
}
}
