/*
 * Drives a single level scene. LevelEventManager is an event hub: other scripts call its handler
 * methods, and each one forwards to subscribers when there are any. LevelSceneController resolves
 * the map and level passed in by the scene manager, builds the mission list and subscribes to
 * events in Start, then does one-time load work on its first Update. During play it collects stars
 * and coins and tracks missions. When the level ends it pays rewards, records progress and opens
 * the end screen. It also handles pause, restart, next level, skip and returning to the map.
 */
using System;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;

/// <summary>
/// Every handler checks for subscribers before raising its event, so calling one with nobody
/// attached does nothing.
/// </summary>
public class LevelEventManager : MonoBehaviour
{
  public enum StartStopStateEnum
  {
    OnStart,
    OnStop
  }

  public event Action<StartStopStateEnum> OnSuperJump;
  public void SuperJumpHandler(StartStopStateEnum state)
  {
    Debug.Log("Super Jump: " + state);
    if (OnSuperJump != null)
    {
      OnSuperJump(state);
    }
  }

  public event Action<bool> OnThrowFloor;
  public void ThrowFloorHandler(bool superJump)
  {
    Debug.Log("Throw floor, super: " + superJump);
    if (OnThrowFloor != null)
    {
      OnThrowFloor(superJump);
    }
  }

  public event Action OnSkillOwn;
  public void SkillOwnHandler()
  {
    if (OnSkillOwn != null)
    {
      OnSkillOwn();
    }
  }

  public event Action OnSkillMain;
  public void SkillMainHandler()
  {
    if (OnSkillMain != null)
    {
      OnSkillMain();
    }
  }

  public event Action<ColliderInfoModel> OnPlayerLanding;
  public void OnPlayerLandingHandler(ColliderInfoModel colliderInfo)
  {
    if (OnPlayerLanding != null)
    {
      OnPlayerLanding(colliderInfo);
    }
  }

  public event Action OnPlayerStartFalling;
  public void OnPlayerStartFallingHandler()
  {
    if (OnPlayerStartFalling != null)
    {
      OnPlayerStartFalling();
    }
  }

  public event Action OnPlayerJump;
  public void OnPlayerJumpHandler()
  {
    if (OnPlayerJump != null)
    {
      OnPlayerJump();
    }
  }

  public event Action OnLevelLoaded;
  public void OnLevelLoadedHandler()
  {
    if (OnLevelLoaded != null)
    {
      OnLevelLoaded();
    }
  }

  /// <summary>
  /// LevelSceneController raises this right after OnLevelLoaded, which gives subscribers a second
  /// phase after all first-phase handlers have run.
  /// </summary>
  public event Action OnLevelLoadedLate;
  public void OnLevelLoadedLateHandler()
  {
    if (OnLevelLoadedLate != null)
    {
      OnLevelLoadedLate();
    }
  }

  public event Action OnFloorLeft;
  public void OnFloorLeftHandler()
  {
    if (OnFloorLeft != null)
    {
      OnFloorLeft();
    }
  }

  /// <summary>
  /// The arguments are map name, level number, stars and coins, in that order.
  /// </summary>
  public event Action<string,int,int,int> OnLevelComplete;
  public void OnLevelCompleteHandler(string mapName, int levelNumber, int stars, int coins)
  {
    if (OnLevelComplete != null)
    {
      OnLevelComplete(mapName, levelNumber, stars, coins);
    }
  }
}

/// <summary>
/// Класс-обертка над полем игры. Выполняет проверку состояний, обновление интерфейса, переключение состояний
/// и поставляет вещи, которые нужны большинству скриптов.
/// </summary>
public class LevelSceneController : MonoBehaviour
{
  public const string EXT_MAP_NAME = "mapName";
  public const string EXT_LEVEL_NUMBER = "levelNumber";
  /// <summary>
  /// This level number is given to the level model built for battle scenes; NextLevel reloads any
  /// level with a negative number.
  /// </summary>
  public const int BATTLE_LEVEL = -2;

  public ContinueScreenController ContinueScreen;
  private WelcomeScreen _welcomeScreen;

  private PauseScreenController _pauseScreen;

  public Transform LevelTasks;

  public AudioClip SoundDeny;

  /// <summary>
  /// Коэффициент, который регулирует громкость звука в момент нехватки денег для покупки.
  /// Может варьироваться от 0 до 1. По умолчанию: 1
  /// </summary>
  public float SoundDenyVolume = 1f;


  public Text CounterSkillOwnText;
  public Text CounterSkillMainText;

  private APlayerJumper _playerJumper;
  private PlayersManager _players;
  private TopPanelComponent _topPanel;
  private LevelEventManager _events;
  private BattleLevel _battleLevel;
  private GoogleGamesDD _gpgs;
  /// <summary>
  /// Set once the end screen opens; it blocks repeated completion and makes Escape return to the
  /// map.
  /// </summary>
  private bool _levelEnded;
  private bool _isLoaded;

  public MapModel MapInfo;
  public LevelModel LevelInfo;

  public int EarnedStars { get; private set; }
  public int FoundCoins { get; private set; }
  /// <summary>
  /// Coins held back until the level is completed, unlike FoundCoins, which are paid out at once.
  /// </summary>
  public int EarnedCoins { get; private set; }
  /// <summary>
  /// Floors scrolled out of view during a super jump, worth 10 coins each at the end.
  /// </summary>
  public int SuperJumpFloors { get; private set; }

  public int SkipPrice { get; private set; }

  public bool IsLoaded { get { return _isLoaded; } }

  public List<MissionOnLevelModel> LevelMissions { get; set; }

  void Start()
  {
    _topPanel = FindObjectOfType<TopPanelComponent>();
    _welcomeScreen = FindObjectOfType<WelcomeScreen>();
    _pauseScreen = FindObjectOfType<PauseScreenController>();
    _players = FindObjectOfType<PlayersManager>();
    _battleLevel = FindObjectOfType<BattleLevel>();

    _playerJumper = FindObjectOfType<APlayerJumper>();
    _playerJumper.Jump(0f);

    _events = FindObjectOfType<LevelEventManager>();
    _gpgs = FindObjectOfType<GoogleGamesDD>();

    // The defaults null and -1 mark missing data, which only logs a warning here; the null checks
    // further down then stop start-up.
    var mapName = SceneManagerService.Instance.GetData(EXT_MAP_NAME, (string)null);
    var levelNumber = SceneManagerService.Instance.GetData(EXT_LEVEL_NUMBER, -1);

    if (string.IsNullOrEmpty(mapName))
    {
      Debug.LogWarning("map name not found");
    }
    else
    {
      MapInfo = MapLevelService.Instance[mapName];
      Debug.Log("Map: " + MapInfo.Name);
    }

    if (levelNumber < 0)
    {
      Debug.LogWarning("level number not found");
    }
    else
    {
      LevelInfo = MapInfo[levelNumber];
      Debug.Log("Level: " + LevelInfo.LevelNumber);
    }

    // When SkipPrice is not positive, it falls back to 1500 coins.
    if (SkipPrice <= 0 )
    {
      SkipPrice = 1500;
    }

    _events.OnFloorLeft += OnFloorLeft;

    // A battle scene replaces the level with a mission-free model, so a battle needs a valid map
    // name but no level number.
    if (_battleLevel)
    {
      LevelInfo = new LevelModel(mapName, BATTLE_LEVEL, new MissionModel[0]); //no missions
      _battleLevel.InitBattles();
    }

    if (MapInfo == null) throw new NullReferenceException("MapInfo can't be null");
    if (LevelInfo == null) throw new NullReferenceException("LevelInfo can't be null");
    if (LevelInfo.Missions == null) throw new NullReferenceException("LevelInfo Missions can't be null");

    // InitMissions reads LevelInfo.Missions, so it must run after the checks above.
    InitMissions();

    _events.OnSkillMain += UpdateCounters;
    _events.OnSkillOwn += UpdateCounters;

    UpdateCounters();
  }

  void Update()
  {
    // This runs exactly once, on the first frame after Start.
    if (!_isLoaded)
    {
      _isLoaded = true;

      SceneLoadingIndicator.Hide();

      _welcomeScreen.Open();

      _events.OnLevelLoadedHandler();
      _events.OnLevelLoadedLateHandler();

      GetLogBuilder(FirebaseAnalytics.EventLevelStart).Send();
    }

    // Escape first closes any open popups, then pauses a running level, and after the level has
    // ended loads the map scene.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      if (AbstractPopupComponent.CurrentPopups.Any())
      {
        AbstractPopupComponent.CloseAllCancelabels();
      }
      else
      if (!_levelEnded)
      {
        PauseGame();
      }
      else
      {
        SceneManagerService.Instance.LoadScene("MapScene");
      }
    }
  }

  void OnDestroy()
  {
    // PauseGame sets timeScale to 0, so leaving the scene while paused would otherwise keep time
    // frozen.
    Time.timeScale = 1f;
  }

  public void StartSkillOwn()
  {
    // When the skill cannot be used, the store opens only if it exists and the player owns none of
    // the skill; any other failure plays the deny sound.
    if (!_players.CurrentPlayer.UseSkillOwn())
    {
      var store = FindObjectOfType<StoreSkillOwnComponent>();
      if (store && PlayerService.Instance.SkillOwn <= 0)
      {
        store.Open();
      }
      else
      {
        PlayDenySound();
      }
    }
  }

  [Obsolete("Haven't anymore")]
  public void StartSkillMain()
  {
    if (!_players.CurrentPlayer.UseSkillMain())
    {
      PlayDenySound();
    }
  }

  public void PlayDenySound()
  {
    // Nothing plays without a sound controller, without a clip, or with a volume of zero or less.
    if (!SoundsController.Instance) return;
    if (!SoundDeny || SoundDenyVolume <= 0) return;

    SoundsController.Instance.PlayObjectSound(SoundDenyVolume, SoundDeny);
  }

  private void InitMissions()
  {
    if (LevelMissions == null)
    {
      LevelMissions = new List<MissionOnLevelModel>();
    }

    foreach (var mission in LevelInfo.Missions)
    {
      // Only the first mission of each task type is kept, and missions already in LevelMissions
      // take precedence over the level's own.
      if (LevelMissions.Any(x => x.MissionTask.TaskType == mission.TaskType)) continue;
      LevelMissions.Add(mission.ToMissionLevel());
    }

    // A Timeout mission needs the timer screen: when the timer ends it calls
    // OnLevelCompleteHandle, and each change writes the reported seconds, truncated to int, into
    // AmountCurrent.
    var timerMission = LevelMissions.FirstOrDefault(x => x.MissionTask.TaskType == MissionModel.LevelTaskEnum.Timeout);
    if (timerMission != null)
    {
      var timerScreen = FindObjectOfType<TimerScreen>();
      if (!timerScreen)
      {
        Debug.LogWarning("Has mission TImeout, nut haven't Timer screen component!");
      }
      else
      {
        timerScreen
        .AddOnEnd(OnLevelCompleteHandle)
        .AddOnChange(currentSeconds =>
        {
          timerMission.AmountCurrent = (int)currentSeconds;
        })
        .StartTimer(TimeSpan.FromSeconds(timerMission.MissionTask.AmountRequired));
      }
    }
  }

  public void UpdateCounters()
  {
    CounterSkillOwnText.text = PlayerService.Instance.SkillOwn.ToString();
    CounterSkillMainText.text = PlayerService.Instance.SkillMain.ToString();
  }

  /// <summary>
  /// This needs MapInfo, LevelInfo and a current player; callers add more parameters and call Send,
  /// and battle scenes also include the battle number.
  /// </summary>
  public FirebaseControllerDD.LogBuilder GetLogBuilder(string eventName)
  {
    var builder = new FirebaseControllerDD.LogBuilder(eventName)
        .AddParam(FirebaseAnalytics.ParameterLevelName, MapInfo.Name)
        .AddParam(FirebaseAnalytics.ParameterLevel, LevelInfo.LevelNumber)
        .AddParam(FirebaseAnalytics.ParameterCharacter, _players.CurrentPlayer.CharacterName)
        ;

    if (_battleLevel) builder.AddParam("battle_number", _battleLevel.LevelNumber);

    return builder;
  }

  /// <summary>
  /// With immediatly false, the amount only grows EarnedCoins until the level is paid out;
  /// otherwise it goes straight to the player and the top panel refreshes. A tip such as "1,500
  /// (reason)" appears only when a reason is given.
  /// </summary>
  public void AddCoins(int amount, bool immediatly = true, string reason = null)
  {
    if (!immediatly)
    {
      EarnedCoins += amount;
    }
    else
    {
      FoundCoins += amount;
      PlayerService.Instance.Coins += amount;
      _topPanel.UpdateUI();
    }

    var sign = amount.ToString("#,##0");

    if (!string.IsNullOrEmpty(reason))
    {
      sign += string.Format(" ({0})", reason);
    }

    if (!string.IsNullOrEmpty(reason))
    {
      _topPanel.TipsCoins.Show(sign);
    }
  }

  public void AddStar()
  {
    // The indicators are cumulative: the second star reactivates Star01 as well as Star02 and
    // replays its animation.
    EarnedStars++;
    Debug.Log("add start: " + EarnedStars);
    _topPanel.TipsStars.Show("1");

    //индикаторы на панели уровня
    if (EarnedStars >= 1)
    {
      ShowLevelTaskStar("Star01");
    }
    if (EarnedStars >= 2)
    {
      ShowLevelTaskStar("Star02");
    }
    if (EarnedStars >= 3)
    {
      ShowLevelTaskStar("Star03");
    }
  }

  private void ShowLevelTaskStar(string name)
  {
    var target = LevelTasks.Find(name).gameObject;
    target.SetActive(true);
    iTween.ScaleFrom(target, iTween.Hash("scale", Vector3.one * .5f, "easetype", iTween.EaseType.easeOutElastic));
  }

  public void MakeCurrentLevelAsCompleted(int stars)
  {
    // A battle records a battle for the map instead of level progress, and Google Games is
    // notified only when at least one star was earned.
    if (_battleLevel)
    {
      MapLevelService.AddBattleLevel(MapInfo.Name);
      if (stars > 0)
      {
        _gpgs.OnBattleComplete(this);
      }
    }
    else
    {
      if (stars > 0)
      {
        _gpgs.OnLevelComplete(this);
      }
      // Progress never drops: replaying level 2 with CompletedLevels 5 keeps 5, while finishing
      // level 5 raises it to 6.
      MapInfo.CompletedLevels = Mathf.Max(MapInfo.CompletedLevels, LevelInfo.LevelNumber + 1);
      LevelInfo.Stars = stars;
    }


    // The event reports EarnedStars rather than the stars argument, so a skip, which passes 0,
    // still reports the stars collected so far.
    _events.OnLevelCompleteHandler(MapInfo.Name, LevelInfo.LevelNumber, EarnedStars, EarnedCoins);
  }



  public void OnLevelCompleteHandle()
  {
    // Once the level has ended, later mission progress or timer ends are ignored.
    if (_levelEnded) return;

    if (AllMissionsCompleted)
    {
      Debug.Log("level complete");

      //бонус за пройденный уровень
      if (_battleLevel)
      {
        // Min(1, n) caps the inner term at 10, so Max always yields 100: three stars pay 300 coins
        // on any level number.
        AddCoins(EarnedStars * Mathf.Max(10 * Mathf.Min(1, _battleLevel.LevelNumber), 100), false, LocalizationService.GetString("reward_coins_for_stars"));
      }
      else
      {
        AddCoins(EarnedStars * Mathf.Max(10 * Mathf.Min(1, LevelInfo.LevelNumber), 100), false, LocalizationService.GetString("reward_coins_for_stars"));
      }

      //бонус за super jump
      if (SuperJumpFloors > 0)
      {
        // Both bonuses are deferred coins, so they must be added before EarnedCoins is moved to
        // the player below; for example, 12 super-jump floors add 120.
        AddCoins(SuperJumpFloors * 10, false, LocalizationService.GetString("reward_coins_for_superjump"));
      }

      //перенести монетки в общий счёт
      PlayerService.Instance.Coins += EarnedCoins;
      PlayerService.Instance.Stars += EarnedStars;

      MakeCurrentLevelAsCompleted(EarnedStars);

      GetLogBuilder(FirebaseAnalytics.EventLevelEnd)
            .AddParam(FirebaseAnalytics.ParameterScore, EarnedStars)
            .AddParam(FirebaseAnalytics.ParameterCurrency, EarnedCoins)
            .AddParam(FirebaseAnalytics.ParameterSuccess, 1)
            .Send();
    }
    else
    {
      Debug.Log("level incomplete");

      GetLogBuilder(FirebaseAnalytics.EventLevelEnd)
            .AddParam(FirebaseAnalytics.ParameterScore, EarnedStars)
            .AddParam(FirebaseAnalytics.ParameterCurrency, EarnedCoins)
            .AddParam(FirebaseAnalytics.ParameterSuccess, 0)
            .Send();
    }

    // The flag is set for both outcomes, so a failed level ends here too.
    _levelEnded = true;

    FindObjectOfType<EndScreenComponent>().Open();
  }

  /// <summary>
  /// Вызывается при выходе очередного этажа из видимой области - скролл вниз
  /// </summary>
  public void OnFloorLeft()
  {
    // Only floors that leave the view while the player is in a super jump are counted.
    if (_players.IsOnSuperJump) SuperJumpFloors++;
  }

  public void KillHeroNow()
  {
    _players.CurrentPlayer.TakeDamage();
  }

  public void PauseGame()
  {
    _pauseScreen.Open();
    Time.timeScale = 0f;
  }

  public void ResumeGame()
  {
    _pauseScreen.Close();
    Time.timeScale = 1f;
  }

  public void OpenMaps(bool confirm = false)
  {
    if (confirm)
    {
      // The confirm screen calls back with the choice, and only true leaves the level.
      FindObjectOfType<ConfirmScreenComponent>().Open(LocalizationService.GetString("dialog_exit_level"), OpenMapsExec);
    }
    else
    {
      OpenMapsExec(true);
    }
  }

  void OpenMapsExec(bool ok = true)
  {
    if (ok)
    {
      //showing AD for this level
      SceneManagerService.Instance.LoadSceneAsyncWithAd("MapScene");
    }
  }

  public void RepeatCurrentLevel(bool confirm = false)
  {
    if (confirm)
    {
      FindObjectOfType<ConfirmScreenComponent>().Open(LocalizationService.GetString("dialog_restart_level"), RepeatCurrentLevelExec);
    }
    else
    {
      RepeatCurrentLevelExec();
    }
  }

  void RepeatCurrentLevelExec(bool ok = true)
  {
    if (ok)
    {
      StartLevel(LevelInfo.LevelNumber);
    }
  }

  public void NextLevel()
  {
    // A negative number, as used in battles, restarts the same level instead of advancing.
    if (LevelInfo.LevelNumber < 0)
    {
      StartLevel(LevelInfo.LevelNumber);
      return;
    }

    var next = LevelInfo.LevelNumber + 1;

    Debug.Log("next level: " + next);

    // Past the last level, e.g. next is 20 when TotalLevels is 20, the player returns to the map
    // without confirmation.
    if (next >= MapInfo.TotalLevels)
    {
      OpenMaps();
    }
    else
    {
      StartLevel(next);
    }
  }

  public void StartLevel(int levelNumber)
  {
    SceneManagerService.Instance.LoadLevel(MapInfo.Name, levelNumber);
  }

  public bool CanBeSkippedCurrentLevel
  {
    get
    {
      // With CompletedLevels at 4, level 4 can be skipped, but level 2 and battle levels cannot.
      return (LevelInfo != null && MapInfo != null && LevelInfo.LevelNumber >= MapInfo.CompletedLevels && LevelInfo.LevelNumber >= 0);
    }
  }

  public void SkipCurrentLevel()
  {
    // Without enough coins nothing happens; otherwise the price is paid, the level is recorded
    // with zero stars and the next level loads.
    if (PlayerService.Instance.Coins < SkipPrice)
    {
      return;
    }

    PlayerService.Instance.Coins -= SkipPrice;
    MakeCurrentLevelAsCompleted(0);

    NextLevel();
  }

  /// <summary>
  /// Проверяет выполнены ли все миссии на уровне или нет.
  /// </summary>
  public bool AllMissionsCompleted
  {
    get
    {
      // All is true for an empty list, so a level without missions counts as completed.
      return LevelMissions.All(x => x.IsCompleted);
    }
  }

  /// <summary>
  /// Добавляет значимый прогресс в миссии.
  /// </summary>
  public void AddMissionProgress(MissionModel.LevelTaskEnum type, int amount = 1)
  {
    // The progress goes to the first unfinished mission of that type; if there is none, the amount
    // is dropped, but the checks below still run.
    var mission = LevelMissions.FirstOrDefault(x => x.MissionTask.TaskType == type && !x.IsCompleted);
    if (mission != null)
    {
      mission.AmountCurrent += amount;
    }

    // A CompleteLevel task always ends the level, which ends as incomplete if other missions are
    // unfinished.
    if (type == MissionModel.LevelTaskEnum.CompleteLevel)
    {
      OnLevelCompleteHandle();
    }
    else
    if (AllMissionsCompleted)
    {
      OnLevelCompleteHandle();
    }
  }
}
