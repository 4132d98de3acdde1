/*
 * Lazily creates one registry of maps that can be looked up by name. Static helpers keep per-map
 * progress in encrypted player prefs: a battle counter, and comma-separated per-level state
 * strings. LevelModel reads its stars through GetStateForLevel when constructed and writes them
 * through SetStateForLevel. Building the map table in the constructor therefore already reads the
 * saved stars for every level.
 */
using System.Linq;
using UnityEngine;

public class MapLevelService
{
    private static MapLevelService _instance;
    private MapModel[] _maps;

    private MapLevelService()
    {
        // map_01 has twenty levels, numbered 0 to 19 in this order; map_02 and map_03 have none,
        // so their IsActive is false.
        _maps = new MapModel[]
        {
            MapModel.Builder("map_01")
                .AddLevel(MissionModel.Stars1, MissionModel.Complete)
                .AddLevel(MissionModel.Stars1, MissionModel.SuperJump, MissionModel.Complete)
                .AddLevel(MissionModel.Stars1, MissionModel.Complete)
                .AddLevel(MissionModel.Stars1, MissionModel.Coins(1), MissionModel.Complete)
                .AddLevel(MissionModel.Stars1, MissionModel.SuperJump, MissionModel.Coins(1), MissionModel.Complete)
                .AddLevel(MissionModel.Stars2, MissionModel.Complete)
                .AddLevel(MissionModel.Stars2, MissionModel.Coins(100), MissionModel.Complete)
                .AddLevel(MissionModel.Stars2, MissionModel.Complete)
                .AddLevel(MissionModel.Stars2, MissionModel.SuperJump, MissionModel.Complete)
                .AddLevel(MissionModel.Stars2, MissionModel.SuperJump, MissionModel.Complete)
                .AddLevel(MissionModel.Stars3, MissionModel.Complete)
                .AddLevel(MissionModel.Stars3, MissionModel.Coins(200), MissionModel.Complete)
                .AddLevel(MissionModel.Stars3, MissionModel.SuperJumps(2), MissionModel.Complete)
                .AddLevel(MissionModel.Stars3, MissionModel.Complete)
                .AddLevel(MissionModel.Stars3, MissionModel.SuperJump, MissionModel.Coins(500), MissionModel.Complete)
                .AddLevel(MissionModel.Stars1, MissionModel.Timeout(60), MissionModel.SuperJumps(2), MissionModel.Complete)
                .AddLevel(MissionModel.Stars1, MissionModel.Timeout(60), MissionModel.Complete)
                .AddLevel(MissionModel.Stars1, MissionModel.Timeout(45), MissionModel.Complete)
                .AddLevel(MissionModel.Stars2, MissionModel.Timeout(25), MissionModel.Complete)
                .AddLevel(MissionModel.Stars3, MissionModel.Timeout(30), MissionModel.SuperJump, MissionModel.Complete)
                .Build(),
            MapModel.Builder("map_02")
                .Build(),
            new MapModel("map_03")
        };
    }

    public static MapLevelService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MapLevelService();
            }
            return _instance;
        }
    }

    public MapModel[] Maps
    {
        get
        {
            return _maps;
        }
    }

    public bool IsMapActive(string name)
    {
        var map = this[name];
        if (map == null)
        {
            throw new UnityEngine.UnityException("map '" + name + "' not found");
        }

        return map.IsActive;
    }

    public MapModel this[string name]
    {
        get
        {
            // Name matching is exact and case-sensitive; an unknown name gives null.
            return _maps.FirstOrDefault(x => x.Name.Equals(name));
        }
    }

    public static string GetLevelSceneName(string mapName, int levelNumber)
    {
        // Level 4 of map_01 gives map_01_04, and any negative number, such as the -2 used for
        // battles, gives map_01_battle.
        return mapName + "_" + (levelNumber < 0 ? "battle" : levelNumber.ToString("00"));
    }

    public static string GetBattleLevelKey(string mapName)
    {
        return "PREF_BATTLE_" + mapName;
    }

    public static int GetBattleLevel(string mapName)
    {
        return PlayerPrefsUtility.GetEncryptedInt(GetBattleLevelKey(mapName), 0);
    }

    public static int AddBattleLevel(string mapName)
    {
        // The counter is 0 when nothing is stored, so the first call saves and returns 1.
        var level = GetBattleLevel(mapName) + 1;
        PlayerPrefsUtility.SetEncryptedInt(GetBattleLevelKey(mapName), level);
        return level;
    }

    public static string GetStatePrefKey(string group, string map)
    {
        // ("stars", "map_01") gives PREF_STARS_map_01.
        return string.Format("PREF_{0}_{1}", group.ToUpper(), map);
    }

    public static int GetStateForLevel(string group, string map, int level)
    {
        int levelState = 0;
        // State is one comma-separated string per group and map, indexed by level: for "3,2,0",
        // level 1 reads 2 and level 5 reads 0. An empty store splits into one empty entry that
        // fails to parse, which also gives 0. The level must not be negative.
        var levelStates = PlayerPrefsUtility.GetEncryptedString(GetStatePrefKey(group, map), string.Empty).Split(',');
        Debug.Log("LevelState / GET / " + GetStatePrefKey(group, map) + " / " + string.Join(",", levelStates));
        if (levelStates.Length == 0)
        {
            return 0;
        }

        if (level >= levelStates.Length)
        {
            return 0;
        }

        if (!int.TryParse(levelStates[level], out levelState))
        {
            return 0;
        }

        return levelState;
    }

    public static void SetStateForLevel(string group, string map, int level, int levelStars)
    {
        var levelStars_old = PlayerPrefsUtility.GetEncryptedString(GetStatePrefKey(group, map), string.Empty).Split(',');
        // The array is long enough for both the stored entries and the target level, so stored
        // "3,2" with level 4 set to 1 becomes "3,2,0,0,1".
        var levelStates = new string[Mathf.Max(level + 1, levelStars_old.Length)];

        for (int i = 0; i < levelStates.Length; ++i)
        {
            if (i == level)
            {
                levelStates[i] = levelStars.ToString();
            }
            else if (levelStars_old.Length > i)
            {
                int iEl_old = 0;
                // Entries that fail to parse are rewritten as 0.
                int.TryParse(levelStars_old[i], out iEl_old);
                levelStates[i] = iEl_old.ToString();
            }
            else
            {
                levelStates[i] = 0.ToString();
            }
        }

        PlayerPrefsUtility.SetEncryptedString(GetStatePrefKey(group, map), string.Join(",", levelStates));

        // Save writes the prefs to disk at once.
        PlayerPrefs.Save();
    }
}
