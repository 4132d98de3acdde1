/*
 * Configures a generated battle level from its level number. InitBattles finds the scene
 * controller and floor generator, reads the level number for the current map, and picks a level
 * type: every third level is timed, and the rest are main levels. Each type passes level-scaled
 * counts for floors, rotating floors, enemies and coins to FloorsGeneratorV2, sets per-prefab
 * weights, and calls GenerateAll. Timed levels then add time pickups on top.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(FloorsGeneratorV2))]
public class BattleLevel : MonoBehaviour
{
    private readonly int _timeMissionLevelEvery = 3;
    private FloorsGeneratorV2 _gen = null;
    private LevelSceneController _level;
    private LevelType _levelType;
    public GameObject PrefabTime;

    public int LevelNumber { get; private set; }

    private void InitLevelType()
    {
        // Multiples of three take the timed branch, including level 0. For example, levels 3 and 6
        // are OnTime, while levels 4 and 5 are Main.
        if ((LevelNumber * 1f) % _timeMissionLevelEvery == 0)
        {
            _level.LevelMissions = new System.Collections.Generic.List<MissionOnLevelModel>
            {
                MissionModel.Stars1.ToMissionLevel(),
                MissionModel.Timeout(GetTimeForLevel(LevelNumber)).ToMissionLevel(),
                MissionModel.Complete.ToMissionLevel()
            };

            _levelType = LevelType.OnTime;
        }
        else
        {
            _level.LevelMissions = new System.Collections.Generic.List<MissionOnLevelModel>
            {
                MissionModel.Stars3.ToMissionLevel(),
                MissionModel.Complete.ToMissionLevel()
            };

            _levelType = LevelType.Main;
        }
    }

    public void InitBattles()
    {
        _level = FindObjectOfType<LevelSceneController>();
        _gen = FindObjectOfType<FloorsGeneratorV2>();

        // LevelNumber must be set before InitLevelType, because the level type and every count
        // below are derived from it.
        LevelNumber = MapLevelService.GetBattleLevel(_level.MapInfo.Name);
        InitLevelType();

        switch (_levelType)
        {
            case LevelType.Main:
                GenerateLevelMain();
                break;

            case LevelType.OnTime:
                GenerateLevelOnTime();
                break;
        }
    }

    private int GetWaves(int startCount, float multiply, float wavesIntensive = 1)
    {
        // Example with startCount 4, multiply 0.3 and level 1: wavesIntensive = 10/(4/5) = 12.5,
        // and angle = 4*2*12.5 = 100. Then percent ≈ 0.278, and the result is ≈ 0.278*4*1*0.3 + 4
        // + 1 ≈ 5.33, floored to 5.
        wavesIntensive = (10f / (startCount / 5f)) * wavesIntensive;
        var angle = startCount * (LevelNumber + 1) * wavesIntensive;
        var delta = angle % 360f;
        var percent = delta / 360f;

        // The base count grows with startCount plus level, and the angle term adds an extra amount
        // that cycles as the angle wraps past 360.
        var result = percent * startCount * LevelNumber * multiply + startCount + LevelNumber;
        
        return Mathf.FloorToInt(result);
    }

    private int GetMax(int maxLevel, int maxValue)
    {
        // Scales maxValue linearly from 0 at level 0 to its full value at maxLevel, caps it there,
        // and rounds up. For example, 45 at level 50 of 100 gives ceil(22.5) = 23.
        return Mathf.CeilToInt(maxValue * Mathf.Min((1f * LevelNumber) / maxLevel, 1f));
    }

    private float GetMax(int maxLevel, float maxValue)
    {
        // This is the unrounded form, used for fractional shares such as the rotating-floor ratio.
        return maxValue * Mathf.Min((1f * LevelNumber) / maxLevel, 1f);
    }

    private int GetTimeForLevel(int level, float everyLevels = 30f, int incrementValue = 20, int maxValue = 60, int minValue = 30)
    {
        // Time rises by incrementValue every everyLevels levels and is then clamped to [minValue,
        // maxValue]. With the defaults, levels 0–29 give 30, levels 30–59 give 40, and level 60
        // onward gives 60.
        int result = Mathf.CeilToInt((level + 1) / everyLevels) * incrementValue;
        result = Mathf.Max(result, minValue);

        return Mathf.Min(result, maxValue);
    }

    private void GenerateLevelMain()
    {
        const int totalMaxLevel = 100;
        const int totalMaxCount = 60;
        const int totalMinCount = 15;

        const int rotableMaxLevel = 100;
        const float rotableMaxCount = 0.30f;
        const float rotableMinCount = 0.10f;

        const int coinsMaxLevel = 150;
        const int coinsMaxCount = 500;
        const int coinsMinCount = 100;

        const int enemyMaxMultiply = 4;
        const int enemy2MaxMultiply = 2;

        _gen.FloorsTotalCount = totalMinCount + GetMax(totalMaxLevel, totalMaxCount - totalMinCount);
        // The rotating share grows from 10% to 30% by level 100. At level 50 there are 38 floors,
        // so ceil(38 * 0.20) = ceil(7.6) = 8.
        _gen.FloorsRotablesCount = Mathf.CeilToInt(_gen.FloorsTotalCount * (rotableMinCount + GetMax(rotableMaxLevel, rotableMaxCount - rotableMinCount)));

        _gen.EnemiesCount = GetWaves(enemyMaxMultiply, 0.3f);
        _gen.Enemies2Count = GetWaves(enemy2MaxMultiply, 0.3f);

        _gen.CoinsAmount = coinsMinCount + GetMax(coinsMaxLevel, coinsMaxCount - coinsMinCount);
        // Unity's integer Random.Range excludes its upper bound, so this yields 1 to 5.
        _gen.CoinsCount = Random.Range(1, 4 + 1 + 1);

        // First throws if no prefab with the exact name exists, so every name listed here must be
        // present in FloorsPrefabs.
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("floor_01")).Intensive = 0;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("floor_02")).Intensive = 15;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("floor_03")).Intensive = 5;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("floor_04")).Intensive = 5;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_01-2-Easy")).Intensive = 7;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_02-2-WTF")).Intensive = 3;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_03-4-X")).Intensive = 1;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_04-3-SuperJump")).Intensive = 2;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_05-2-CoinsTreasure")).Intensive = 0.75f;

        _gen.GenerateAll();
    }

    private void GenerateLevelOnTime()
    {
        const int totalMaxLevel = 102;
        const int totalMaxCount = 70;
        const int totalMinCount = 25;

        const int rotableMaxLevel = 102;
        const float rotableMaxCount = 0.75f;
        const float rotableMinCount = 0.10f;

        const int coinsMaxLevel = 100;
        const int coinsMaxCount = 1000;
        const int coinsMinCount = 200;

        const int enemyMaxMultiply = 3;
        const int enemy2MaxMultiply = 1;

        _gen.FloorsTotalCount = totalMinCount + GetMax(totalMaxLevel, totalMaxCount - totalMinCount);
        _gen.FloorsRotablesCount = Mathf.CeilToInt(_gen.FloorsTotalCount * (rotableMinCount + GetMax(rotableMaxLevel, rotableMaxCount - rotableMinCount)));

        _gen.EnemiesCount = GetWaves(enemyMaxMultiply, 0.3f);
        _gen.Enemies2Count = GetWaves(enemy2MaxMultiply, 0.5f);

        _gen.CoinsAmount = coinsMinCount + GetMax(coinsMaxLevel, coinsMaxCount - coinsMinCount);
        // Yields 1 to 3.
        _gen.CoinsCount = Random.Range(1, 3 + 1);

        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("floor_01")).Intensive = 0;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("floor_02")).Intensive = 0;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("floor_03")).Intensive = 5;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("floor_04")).Intensive = 15;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_01-2-Easy")).Intensive = 0;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_02-2-WTF")).Intensive = 0;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_03-4-X")).Intensive = 3;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_04-3-SuperJump")).Intensive = 5;
        _gen.FloorsPrefabs.First(x => x.Element.name.Equals("group_05-2-CoinsTreasure")).Intensive = 0.75f;

        _gen.GenerateAll();

        // Runs after GenerateAll. The count is ceil(2 * min(level/102, 1)), which gives 1 up to
        // level 51 and 2 from level 52. Each pickup's CollectItemTime is set to 15.
        _gen.AddPrefabs(GetMax(rotableMaxLevel, 2), PrefabTime, "time", true, 1, item => item.GetComponentInChildren<CollectItemTime>().Amount = 15, 0f, 0.5f);
    }

    private enum LevelType
    {
        Main,
        OnTime
    }
}
