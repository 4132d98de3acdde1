/*
 * Describes a map as a name plus a fixed array of levels. Its completed-level count lives in
 * encrypted player prefs under a key built from the name, so every MapModel with the same name
 * shares that count. The nested builder numbers levels from 0 in the order AddLevel is called and
 * hands the map name to each level.
 */
using System.Collections.Generic;

public class MapModel
{
    const string PREF_LEVELS_COMPLETED = "PREF_LEVELS_COMPLETED";

    private readonly LevelModel[] _levels;

    public MapModel(string prefix, params LevelModel[] levels)
    {
        Name = prefix;
        _levels = levels;
    }

    public string Name { get; private set; }

    /// <summary>
    /// A null level array counts as zero levels, which also makes IsActive false.
    /// </summary>
    public int TotalLevels { get { return _levels == null ? 0 : _levels.Length; } }

    public int CompletedLevels
    {
        get { return PlayerPrefsUtility.GetEncryptedInt(PREF_LEVELS_COMPLETED + "_" + Name, 0); }
        set { PlayerPrefsUtility.SetEncryptedInt(PREF_LEVELS_COMPLETED + "_" + Name, value); }
    }

    public bool IsActive { get { return TotalLevels > 0; } }

    public LevelModel this[int levelNumber] { get { return _levels[levelNumber]; } }

    public static MapModelBuilder Builder(string prefx) { return new MapModelBuilder(prefx); }

    public class MapModelBuilder
    {
        string _prefix;
        List<LevelModel> _levels;

        internal MapModelBuilder(string prefix)
        {
            _prefix = prefix;
            _levels = new List<LevelModel>();
        }

        public MapModelBuilder AddLevel(params MissionModel[] missionTasks)
        {
            _levels.Add(new LevelModel(_prefix, _levels.Count, missionTasks));
            return this;
        }

        public MapModel Build()
        {
            return new MapModel(_prefix, _levels.ToArray());
        }
    }
}
