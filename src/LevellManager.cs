/*
 * Loads the current level's data once per scene and shares it with the other game managers. The
 * Instance getter creates its own host object when none exists. Awake then picks the level file by
 * difficulty and shows or hides the tutorial hand. Start loads the map prefab under the main game
 * parent, and StartGame hands the waves to the map spawner.
 */
using UnityEngine;

public class LevellManager : MonoBehaviour {
	static LevellManager instance;

	public static LevellManager Instance {
		get { 
			if (instance == null) {
				GameObject go = new GameObject ("[LevelManager]");
				go.AddComponent<LevellManager>();
				instance = go.GetComponent<LevellManager>();
			}
			return instance;
		}
	}

	public LevelData levelData {get;set;}

	void Awake () {
		int level = GameSharedPref.GetCurrentLevel ();
		GameSharedPref.SetCurrentLevel (level);

		// The file name is 'level' plus the number, with '_n' added for medium and '_h' for hard,
		// so level 3 on hard reads 'level3_h'; if no mode matches, levelData stays null.
		if (GameSharedPref.GetCurrentMode () == (int)LevelMode.Easy)
			levelData =	LevelLoader.ParserDataFromTxtFile<LevelData>("level" + level);
		else if (GameSharedPref.GetCurrentMode () == (int)LevelMode.Medium)
			levelData = LevelLoader.ParserDataFromTxtFile<LevelData>("level" + level + "_n");
		else if (GameSharedPref.GetCurrentMode () == (int)LevelMode.Hard)
			levelData = LevelLoader.ParserDataFromTxtFile<LevelData>("level" + level + "_h");

		if (level == 1)
			HandTutorial.Instance.Show ();
		else HandTutorial.Instance.Kill ();
	}

	/// <summary>
	/// Gets the level mode.
	/// </summary>
	/// <returns>The level mode.</returns>
	public string GetLevelMode () {
		if (GameSharedPref.GetCurrentMode () == (int)LevelMode.Easy)
			return "Easy";
		else if (GameSharedPref.GetCurrentMode () == (int)LevelMode.Medium)
			return "Medium";
		else if (GameSharedPref.GetCurrentMode () == (int)LevelMode.Hard)
			return "Hard";
		return "Easy";
	}

	public string GetGameType () {
		if (this.levelData.mode == 0)
			return "Wave";
		if (this.levelData.mode == 1)
			return "Timer";

		return string.Empty;
	}

	void Start () {
		Utils.LoadPrefab (levelData.map_name, true, false, GameManager.Instance.parentMainGame);
		SettingManager.Instance.Init();
	}

	public void StartGame () {
		MapManager.Instance.Spawn(levelData.waves);
	}

	public bool IsWaveMode {
		get {
			return levelData.mode == 0;
		}
	}

	public bool IsTimerMode {
		get {
			return levelData.mode == 1;
		}
	}
}
