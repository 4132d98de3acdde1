/*
 * Connects the game to Google Play Games. A persistent singleton configures and activates the
 * platform, restores an earlier sign-in, and keeps a persisted login flag and a Firebase user
 * property in step with the sign-in state. Game code reports finished levels and battles through
 * OnLevelComplete and OnBattleComplete. These unlock or increment achievements and add to
 * leaderboard totals kept locally, but only while the player is authenticated. Every member
 * reaches the platform through the static Platform accessor, so Init must have activated it first.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GoogleGamesDD : MonoBehaviour
{
    #region Singleton

    public static GoogleGamesDD Instance
    {
        get; private set;
    }

    /// <summary>
    /// The first instance to start claims the singleton, survives scene loads and runs Init once.
    /// Any later copy, such as one in a reloaded scene, destroys its own GameObject.
    /// </summary>
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Init();
        }
        else
            if (Instance != this)
                {
                Destroy(gameObject);
            }
    }
    #endregion

    void Init()
    {
        Debug.Log("GPGS / start");

        // The configuration is built with saved games enabled and handed to the platform before
        // Activate.
        var conf = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        Debug.Log("GPGS / config builded");

        PlayGamesPlatform.InitializeInstance(conf);

        Debug.Log("GPGS / init");

        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        Debug.Log("GPGS / activate");

        // The persisted flag means the player was signed in on an earlier run, so sign-in is
        // retried at startup. A failure signs out, clears the flag and shows a localized alert.
        if (PlayerService.Instance.IsLoggedToGoogle)
        {
            Debug.Log("GPGS / restore");
            SignIn((success) =>
            {
                Debug.Log("GPGS / sign in / " + success);
                if (!success)
                {
                    // reset user state
                    try
                    {
                        GoogleGamesDD.Platform.SignOut();
                    }
                    catch
                    {
                    }

                    PlayerService.Instance.IsLoggedToGoogle = false;

                    // show alert message about fail
                    AlertScreenComponent.Show(
                        LocalizationService.GetString("gpgs_cant_auth")
                    );
                }
            });
        }
        else
        {
            Debug.Log("GPGS / not logged");
            // Without an earlier login, Firebase is still told that the player is not signed in.
            SetUserPropertyGGL(false);
        }

        Debug.Log("GPGS / start completed");
    }

    /// <summary>
    /// Returns null unless Activate has made PlayGamesPlatform the active social platform.
    /// </summary>
    public static PlayGamesPlatform Platform
    {
        get
        {
            return Social.Active as PlayGamesPlatform;
        }
    }

    /// <summary>
    /// Sends the login state to Firebase as the string "true" or "false". If Firebase is not ready
    /// yet, it subscribes to OnReady and calls itself again with the same value once readiness
    /// succeeds. An unsuccessful ready event drops the update, and a missing controller only logs a
    /// warning.
    /// </summary>
    private void SetUserPropertyGGL(bool value)
    {
        var ctrl = FirebaseControllerDD.Instance;

        if (ctrl == null)
        {
            Debug.LogWarning("Firebase controller not founded");
            return;
        }

        if (ctrl.IsReady)
        {
            Debug.Log("GPGS / send user prop");
            try
            {
                FirebaseControllerDD.UpdateUserProperty("GoogleGamesLogged", value ? "true" : "false");
            } catch(Exception e)
            {
                Debug.Log("GPGS / fail: "+e.Message);
            }
        }
        else
        {
            Debug.Log("GPGS / wait to send user prop");
            ctrl.OnReady += (success) =>
            {
                Debug.Log("GPGS / firebase ready: " + success);

                if (!success)
                {
                    return;
                }

                SetUserPropertyGGL(value);
            };
        }
    }

    /// <summary>
    /// Authenticate reports asynchronously. The flag and the Firebase property are updated before
    /// the caller's callback receives the result, and on failure any partial session is signed out
    /// with exceptions ignored.
    /// </summary>
    public void SignIn(Action<bool> callback)
    {
        Social.localUser.Authenticate((bool success, string msg) =>
        {

            if (success)
            {
                Debug.Log("GG / auth / success " + msg);
                PlayerService.Instance.IsLoggedToGoogle = true;
                SetUserPropertyGGL(true);
            }
            else
            {
                try
                {
                    GoogleGamesDD.Platform.SignOut();
                }
                catch
                {
                }
                Debug.LogWarning("GG / auth / fail: " + msg);
                PlayerService.Instance.IsLoggedToGoogle = false;
                SetUserPropertyGGL(false);
            }

            callback(success);
        });
    }

    public void SignOut(Action callback)
    {
        Debug.Log("GG / auth / sign out");
        GoogleGamesDD.Platform.SignOut();
        PlayerService.Instance.IsLoggedToGoogle = false;
        SetUserPropertyGGL(false);
        callback();
    }

    /// <summary>
    /// Achievements and scores sit in separate try blocks, so a failure in one still lets the other
    /// run.
    /// </summary>
    public void OnLevelComplete(LevelSceneController levelScene)
    {
        if (!GoogleGamesDD.Platform.IsAuthenticated())
        {
            return;
        }

        try
        {
            CheckLevelCompleteAchievements(levelScene);
        }
        catch
        {
            Debug.Log("achievements save failed");
        }

        try
        {
            StoreLevelCompleted(levelScene);
        }
        catch
        {
            Debug.Log("scores save failed");
        }
    }

    public void OnBattleComplete(LevelSceneController levelScene)
    {
        if (!GoogleGamesDD.Platform.IsAuthenticated())
        {
            return;
        }

        try
        {
            StoreBattleCompleted(levelScene);
        }
        catch
        {
            Debug.Log("score battles save failed");
        }
    }

    private void IncrementAchievements(params string[] achievements)
    {
        IncrementAchievements(1, achievements);
    }

    /// <summary>
    /// Treats the IDs as a chain of tiers: only the first one not yet unlocked is incremented, then
    /// the loop stops. For example, if the first two are unlocked, a call with 3 increments only
    /// the third, by 3. If all are unlocked, nothing is sent.
    /// </summary>
    private void IncrementAchievements(int incrementValue, params string[] achievements)
    {
        foreach (var a in achievements)
        {
            if (!GoogleGamesDD.Platform.GetAchievement(a).IsUnlocked)
            {
                GoogleGamesDD.Platform.IncrementAchievement(a, incrementValue, (bool s) => { });
                break;
            }
        }
    }

    /// <summary>
    /// Keeps a running total in encrypted PlayerPrefs under "LB_" plus the leaderboard ID. It adds
    /// value to that total and reports the new total rather than the single value. For example, a
    /// stored 40 and a value of 3 store and report 43. A failed report only logs, and the local
    /// total stays.
    /// </summary>
    private void IncrementScore(int value, string leaderBoard)
    {
        string prefix = "LB_";
        string key = prefix + leaderBoard;
        int bestLocal = value + PlayerPrefsUtility.GetEncryptedInt(key, 0);
        PlayerPrefsUtility.SetEncryptedInt(key, bestLocal);
        GoogleGamesDD.Platform.ReportScore(bestLocal, leaderBoard, (bool s) =>
        {
            if (!s)
            {
                Debug.LogWarning("GPGS / Leaderboard / can't sync: " + leaderBoard);
            }
        });
    }

    private void CheckLevelCompleteAchievements(LevelSceneController levelScene)
    {
        // map_01
        if (levelScene.MapInfo.Name.Equals("map_01"))
        {
            switch (levelScene.LevelInfo.LevelNumber)
            {
                case 0:
                    GoogleGamesDD.Platform.UnlockAchievement("CgkIo5m9qc0WEAIQAQ", LogAchievmentSet); // complete 0 level (1 level)
                    break;
                case 5:
                    GoogleGamesDD.Platform.UnlockAchievement("CgkIo5m9qc0WEAIQAg", LogAchievmentSet); // complete 5 level (6 level)
                    break;
                case 10:
                    GoogleGamesDD.Platform.UnlockAchievement("CgkIo5m9qc0WEAIQAw", LogAchievmentSet); // complete 10 level (11 level)
                    break;
                case 15:
                    GoogleGamesDD.Platform.UnlockAchievement("CgkIo5m9qc0WEAIQBA", LogAchievmentSet); // complete 15 level (16 level)
                    break;
                case 19:
                    GoogleGamesDD.Platform.UnlockAchievement("CgkIo5m9qc0WEAIQBQ", LogAchievmentSet); // complete 19 level (20 level)
                    break;
            }
        }
    }

    private void LogAchievmentSet(bool sucess)
    {
        if (!sucess)
        {
            Debug.LogWarning("GPGS / set achievments/ fail");
        }
        else
        {
            Debug.Log("GPGS / set achievments/ success");
        }
    }
    /// <summary>
    /// Star and level totals are added only when the map's CompletedLevels equals this level's
    /// number, or always for battles. The star achievement chain is stepped by the earned stars on
    /// every completion.
    /// </summary>
    private void StoreLevelCompleted(LevelSceneController levelScene, bool isBattle = false)
    {
        // first pass
        if (isBattle || levelScene.MapInfo.CompletedLevels == levelScene.LevelInfo.LevelNumber)
        {
            IncrementScore(levelScene.EarnedStars, "CgkIo5m9qc0WEAIQBg"); // incremene stars count
            IncrementScore(1,                      "CgkIo5m9qc0WEAIQCg"); // increment levels count
        }

        IncrementAchievements(levelScene.EarnedStars, "CgkIo5m9qc0WEAIQEQ", "CgkIo5m9qc0WEAIQEg", "CgkIo5m9qc0WEAIQEw", "CgkIo5m9qc0WEAIQFA", "CgkIo5m9qc0WEAIQFQ");
    }

    /// <summary>
    /// A battle counts as a first-pass level, then steps its own chain of battle achievements by
    /// one.
    /// </summary>
    private void StoreBattleCompleted(LevelSceneController levelScene)
    {
        StoreLevelCompleted(levelScene, true);
        IncrementAchievements("CgkIo5m9qc0WEAIQDA", "CgkIo5m9qc0WEAIQDQ", "CgkIo5m9qc0WEAIQDg", "CgkIo5m9qc0WEAIQDw", "CgkIo5m9qc0WEAIQEA");
    }
}
