/*
 * Reports level and battle results through GoogleGamesDD.Platform: completing certain levels on
 * one map unlocks achievements, and every completion posts the stars earned and a count of one to
 * two leaderboards. Both entry points return early when the platform user is not authenticated.
 * The constructor stores the level controller and then always throws.
 */
using System;
using UnityEngine;

[Obsolete( "use GoogleGamesDD class" )]
public class LevelSceneGPGS
{
  private LevelSceneController _levelScene;

  public LevelSceneGPGS( LevelSceneController levelScene )
  {
    _levelScene = levelScene;
    throw new System.Exception("Obsoleted");
  }

  public void OnLevelComplete()
  {
    if (!GoogleGamesDD.Platform.IsAuthenticated())
    {
      return;
    }

    CheckLevelCompleteAchievments();

    StoreLevelCompleted();
  }

  public void OnBattleComplete()
  {
    if (!GoogleGamesDD.Platform.IsAuthenticated())
    {
      return;
    }

    StoreLevelCompleted();
  }

  private void CheckLevelCompleteAchievments()
  {
    if (_levelScene.MapInfo.Name.Equals("map_01"))
    {
      // Achievements apply only on the map named map_01, at level numbers 0, 5, 10, 15 and 19; any
      // other level unlocks nothing.
      switch (_levelScene.LevelInfo.LevelNumber)
      {
        case 0:
          GoogleGamesDD.Platform.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_1", (success) =>
          {
          });
          break;
        case 5:
          GoogleGamesDD.Platform.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2", (success) =>
          {
          });
          break;
        case 10:
          GoogleGamesDD.Platform.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_3", (success) =>
          {
          });
          break;
        case 15:
          GoogleGamesDD.Platform.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_4", (success) =>
          {
          });
          break;
        case 19:
          GoogleGamesDD.Platform.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_5", (success) =>
          {
          });
          break;
      }
    }
  }

  private void StoreLevelCompleted()
  {
    // Each completion reports the earned stars to one leaderboard and a fixed 1 to the other.
    GoogleGamesDD.Platform.ReportScore(_levelScene.EarnedStars, "LEADERBOARD_ID_PLACEHOLDER_LEVEL_STARS", (success) =>
    {
    });

    GoogleGamesDD.Platform.ReportScore(1, "LEADERBOARD_ID_PLACEHOLDER_LEVEL_COMPLETED", (success) =>
    {
    });
  }
}
