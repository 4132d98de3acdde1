/*
 * Holds one level's number, its missions and its best star count, which it reads from and writes
 * to MapLevelService's per-map "stars" state when the level number is not negative.
 */
using UnityEngine;

public class LevelModel
{
    private const string PREF_LEVEL_STARS = "PREF_LEVEL_STARS";
    const int MAX_STARS = 3;
    int _stars;
    string _mapName;

    public LevelModel(string mapName, int levelNumber, params MissionModel[] missionTasks)
    {
        Init(mapName, levelNumber, missionTasks);
    }

    public int LevelNumber { get; private set; }

    public MissionModel[] Missions { get; private set; }

    public int Stars 
    { 
        get { return _stars; }
        set
        {
            if (_stars < 0)
            {
                _stars = 0;
            }
            else if (_stars > MAX_STARS)
            {
                _stars = MAX_STARS;
            }
            // The setter only ever raises the count: a lower value is ignored, so replaying a
            // level for fewer stars keeps the best result.
            if (value < _stars) return;
            _stars = value;
            if (LevelNumber >= 0)
            {
                MapLevelService.SetStateForLevel("stars", _mapName, LevelNumber, _stars);
            }
        }
    }

    public void Init(string mapName, int levelNumber, params MissionModel[] missionTasks)
    {
        _mapName = mapName;
        LevelNumber = levelNumber;
        _stars = LevelNumber >= 0 ? MapLevelService.GetStateForLevel("stars", _mapName, LevelNumber) : 0;
        Missions = missionTasks;
    }
}
