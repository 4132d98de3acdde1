/*
 * Checks the single rules the game flows depend on, each against a fresh GameRun: comma lists of
 * per-level state in PlayerPrefs, star and hero rules, mission texts, scene data pairs, ad
 * results, popup stacking, battle generation, billing and sign-in. Each test drives the services
 * directly and uses host commands only where time has to pass or the UI has to react.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.RemoteConfig;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game.Tests.GameRun;
using TaskType = MissionModel.LevelTaskEnum;

namespace Game.Tests
{
    // The rules the jobs rest on, related cases grouped.
    public class RuleTests
    {
        [Fact]
        public void LevelStateListGrowsReadsUnreadableEntriesAsZeroAndIgnoresNegativeLevels()
        {
            using var run = new GameRun();
            // "2,x" reads as 2 for index 0 and 0 for the unreadable entry. Index 7, past the end,
            // also reads 0.
            PlayerPrefs.SetString("PREF_STARS_m", "2,x");
            Assert.Equal(2, MapLevelService.GetStateForLevel("stars", "m", 0));
            Assert.Equal(0, MapLevelService.GetStateForLevel("stars", "m", 1));
            Assert.Equal(0, MapLevelService.GetStateForLevel("stars", "m", 7));
            // Writing index 4 pads the list with zeros and rewrites the unreadable entry as 0.
            MapLevelService.SetStateForLevel("stars", "m", 4, 1);
            Assert.Equal("2,0,0,0,1", PlayerPrefs.GetString("PREF_STARS_m"));
            // A negative index leaves the stored list unchanged.
            MapLevelService.SetStateForLevel("stars", "m", -2, 3);
            Assert.Equal("2,0,0,0,1", PlayerPrefs.GetString("PREF_STARS_m"));
            Assert.Equal(1, MapLevelService.GetStateForLevel("stars", "m", 4));
        }

        [Fact]
        public void LevelStarsOnlyRiseAndAreReadBackFromPrefs()
        {
            using var run = new GameRun();
            var level = new LevelModel("m", 1);
            // A lower value after 2 is ignored. Level index 1 is stored second, so index 0 is
            // padded: "0,2".
            level.Stars = 2;
            level.Stars = 1;
            Assert.Equal(2, level.Stars);
            Assert.Equal("0,2", PlayerPrefs.GetString("PREF_STARS_m"));
            level.Stars = 3;
            Assert.Equal(3, new LevelModel("m", 1).Stars);
        }

        [Fact]
        public void CompletedLevelsAreKeptPerMapAcrossRuns()
        {
            using var run = new GameRun();
            // Counts set through the builder or the constructor both persist across the restart.
            // Map c was never set and reads 0.
            MapModel.Builder("a").AddLevel(MissionModel.Complete).Build().CompletedLevels = 1;
            new MapModel("b").CompletedLevels = 5;
            run.Do("quit");
            run.Restart();
            Assert.Equal(1, new MapModel("a").CompletedLevels);
            Assert.Equal(5, new MapModel("b").CompletedLevels);
            Assert.Equal(0, new MapModel("c").CompletedLevels);
        }

        [Theory]
        [InlineData(TaskType.CollectCoins, 1, "Collect coins")]
        [InlineData(TaskType.CollectCoins, 200, "Collect 200 coins")]
        [InlineData(TaskType.CollectStars, 2, "Collect stars: 2")]
        [InlineData(TaskType.SuperJump, 1, "Make a super jump")]
        [InlineData(TaskType.SuperJump, 2, "Make 2 super jumps")]
        [InlineData(TaskType.Timeout, 90, "Finish in 1:30")]
        [InlineData(TaskType.CompleteLevel, 1, "Complete the level")]
        public void MissionTextAndCompletionFollowTaskType(TaskType type, int amount, string text)
        {
            using var run = new GameRun();
            // With an amount of 1, coins and super jump leave out the number, while stars always
            // show it. A timeout of 90 s reads as 1:30.
            var mission = new MissionModel(type, amount).ToMissionLevel();
            Assert.Equal(text, mission.ToString());

            // A timeout mission holds the seconds left: done while any remain.
            mission.AmountCurrent = type == TaskType.Timeout ? 0 : amount - 1;
            Assert.False(mission.IsCompleted);
            // For example, CollectCoins 200 is not done at 199 and is done at 200.
            mission.AmountCurrent = type == TaskType.Timeout ? 1 : amount;
            Assert.True(mission.IsCompleted);
        }

        [Fact]
        public void OnlyActiveHeroesCanBeSelectedAndTheFirstIsAlwaysActive()
        {
            using var run = new GameRun();
            var player = PlayerService.Instance;
            // Selecting an inactive hero throws and leaves the index at 0.
            Assert.Throws<ArgumentException>(() => player.HeroCurrentIndex = 1);
            Assert.Equal(0, player.HeroCurrentIndex);

            player.SetHeroActive(1);
            player.HeroCurrentIndex = 1;
            Assert.Equal(1, PlayerPrefs.GetInt("hero_current"));
            // Turning off hero 0 is ignored, while hero 1 can be turned off.
            player.SetHeroActive(0, false);
            player.SetHeroActive(1, false);
            Assert.True(player.IsHeroActive(0));
            Assert.False(player.IsHeroActive(1));
        }

        [Fact]
        public void SceneDataComesInPairsAndIsReadBackByType()
        {
            using var run = new GameRun();
            var scenes = SceneManagerService.Instance;
            // Data follows the scene name as key, value pairs. GetData casts to the type of its
            // default, so an int default works and a long default throws; a missing key gives the
            // default, and the indexer gives null.
            scenes.LoadScene("StartScene", "mapName", "map_01", "levelNumber", 3);
            Assert.Equal(3, scenes.GetData("levelNumber", -1));
            Assert.Equal(-1, scenes.GetData("missing", -1));
            Assert.Null(scenes["missing"]);
            Assert.Throws<InvalidCastException>(() => scenes.GetData("levelNumber", 0L));

            // An odd count throws. mapName reads null afterwards, even though the first call
            // stored it.
            Assert.Throws<UnityException>(() => scenes.LoadScene("MapScene", "mapName"));
            Assert.Null(scenes["mapName"]);
        }

        [Fact]
        public void StartLevelAdIsSkippedForTheRemoteConfigCountOfLoads()
        {
            using var run = new GameRun();
            FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { { "ad_startlevel_skip", 2 } });
            // ToArray makes the lazy Select run the three loads in order, each with a 4 s wait.
            // With a skip of 2, loads 0 and 1 show no ad and load 2 shows one.
            var loads = Enumerable.Range(0, 3).Select(_ =>
            {
                SceneManagerService.Instance.LoadLevel("map_01", 0);
                return run.Do("wait 4");
            }).ToArray();

            Assert.All(loads, load => Assert.Contains("level_start", load));
            Assert.DoesNotContain("ad_controller", loads[0] + loads[1]);
            Assert.Contains("ad_controller (type=start_level)", loads[2]);
        }

        [Fact]
        public void PopupsKeepTimeStoppedUntilTheLastOneCloses()
        {
            using var run = new GameRun();
            run.PlayNext();
            // A popup opened over the continue screen hides it. Escape closes the store and brings
            // the continue screen back, with time still stopped.
            run.Do("touch FloorsGroup/Enemy", "click Canvas/TopPanel/CoinsBtn");
            Assert.False(Shown("Canvas/ContinueScreen/screen"));
            run.Do("key Escape");
            Assert.False(Shown("Canvas/Store/screen"));
            Assert.True(Shown("Canvas/ContinueScreen/screen"));
            Assert.Equal(0f, Time.timeScale);

            var continueScreen = Get<ContinueScreenController>();
            // Close without true leaves the screen up; Close(true) closes it and restores time.
            continueScreen.Close();
            Assert.True(Shown("Canvas/ContinueScreen/screen"));
            continueScreen.Close(true);
            Assert.Equal(1f, Time.timeScale);
        }

        // Expected counts worked out by hand from the battle rules (floors, rotating floors, two
        // enemy waves, coins, time limit, time pickups). Battle 60 is timed; its coins are
        // 200 + ceil(800 * 0.6f) = 681, as 0.6f is a hair above 0.6.
        [Theory]
        [InlineData(10, 20, 3, 20, 15, 127, 0, 0)]
        [InlineData(60, 52, 26, 88, 75, 681, 60, 2)]
        public void BattleCountsFollowTheBattleNumber(
            int battle, int floors, int rotating, int enemies, int enemies2, int coins, int seconds, int timePickups)
        {
            using var run = new GameRun();
            PlayerPrefs.SetInt("PREF_BATTLE_map_01", battle);
            // The stored battle count selects the battle to generate. The first wait checks that
            // the generation logs no error.
            SceneManagerService.Instance.LoadScene("map_01_battle", "mapName", "map_01");
            Assert.DoesNotContain("Error:", run.Do("wait 0.1"));

            var generator = Get<FloorsGeneratorV2>();
            Assert.Equal(
                (floors, rotating, enemies, enemies2, coins),
                (generator.FloorsTotalCount, generator.FloorsRotablesCount, generator.EnemiesCount, generator.Enemies2Count, generator.CoinsAmount));
            var timeout = Get<LevelSceneController>().LevelMissions.FirstOrDefault(m => m.MissionTask.TaskType == TaskType.Timeout);
            // A battle with no timeout mission counts as 0 seconds. For battle 10 that gives 20
            // floors, 3 rotating, 127 coins and no time pickups.
            Assert.Equal(seconds, timeout?.MissionTask.AmountRequired ?? 0);
            Assert.Equal(timePickups, generator.GetComponentsInChildren<CollectItemTime>(true).Length);
        }

        [Fact]
        public void AdResultsReachOnlyTheirRequesterAndStartLevelAdsCoolDown()
        {
            using var run = new GameRun();
            var results = new List<RequestResultEnum>();
            // Each value of UNITY_ADS_RESULT gives one result in order: unset gives Success,
            // "Skipped" gives Skipped and "Failed" gives Fail. The list ends with exactly five
            // entries, so no result reaches another request's callback.
            foreach (var setting in new[] { null, "Skipped", "Failed" })
            {
                Environment.SetEnvironmentVariable("UNITY_ADS_RESULT", setting);
                AdController.Builder.SetOnFinish(results.Add).ShowRewardVideo();
            }

            Environment.SetEnvironmentVariable("UNITY_ADS_RESULT", null);
            // An intentional ad succeeds. One asked for right after it fails.
            AdController.Builder.SetOnFinish(results.Add).ShowIntentitionAd();
            AdController.Builder.SetOnFinish(results.Add).ShowIntentitionAd();
            Assert.Equal(
                new[] { RequestResultEnum.Success, RequestResultEnum.Skipped, RequestResultEnum.Fail, RequestResultEnum.Success, RequestResultEnum.Fail },
                results);
        }

        [Fact]
        public void BillingAnswersUnpaidUnlessTheTestMakesItPay()
        {
            using var run = new GameRun();
            run.Do("click Canvas/ButtonStart", "wait 2");
            var iap = Get<IAPController>();
            // By default billing does not pay: BuyProduct returns true, yet no coins arrive and an
            // alert reports the failure.
            Assert.True(iap.BuyProduct(IAPController.Products[0]));
            Assert.Equal(0, PlayerService.Instance.Coins);
            Assert.Equal("The purchase failed.", Text("Canvas/AlertScreen/screen/Message"));

            // Once purchases succeed, Products[1] adds 50000 coins and the alert names the amount.
            UnityPurchasing.TestPurchasesSucceed = true;
            iap.BuyProduct(IAPController.Products[1]);
            Assert.Equal(50000, PlayerService.Instance.Coins);
            Assert.Equal("50,000", Text("Canvas/TopPanel/CoinsBtn/Text"));
            Assert.Equal("You got 50,000 coins!", Text("Canvas/AlertScreen/screen/Message"));
        }

        [Fact]
        public void FailedSignInAlertsAndDropsTheStoredSignIn()
        {
            using var run = new GameRun();
            // A failed sign-in shows an alert and neither the window nor the lock screen.
            PlayGamesPlatform.SignInFails = true;
            run.Do("click Canvas/GoogleBtn");
            Assert.False(Shown("Canvas/GoogleGamesWindow/screen"));
            Assert.False(Shown("Canvas/LockScreen/view"));
            Assert.Equal("Can't sign in to Google Play Games.", Text("Canvas/AlertScreen/screen/Message"));

            // A stored sign-in that fails at startup shows the alert and clears both the flag and
            // google_logged.
            PlayerService.Instance.IsLoggedToGoogle = true;
            run.Do("quit");
            run.Restart();
            run.Do("wait 0.1");
            Assert.True(Shown("Canvas/AlertScreen/screen"));
            Assert.False(PlayerService.Instance.IsLoggedToGoogle);
            Assert.Equal(0, PlayerPrefs.GetInt("google_logged"));
        }
    }
}
