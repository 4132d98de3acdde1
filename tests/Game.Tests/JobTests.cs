/*
 * Drives the whole game through a GameRun host with text commands such as click, key, wait, drag,
 * touch, land, leave, axis and toggle, then checks the scene by object path, PlayerPrefs,
 * PlayerService and the log text each Do call returns. Every test creates its own run, which the
 * using statement disposes at the end. Progress is seeded through PlayerPrefs or PlayerService
 * after the run is created and before the map or level reads it. Restart brings the game back with
 * the saved state, and the persistence checks depend on that. TouchDeep is the one helper that
 * drives the host itself, stepping down a tall battle tower.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // One test per job of shared/DESIGN.md, each driven through the host from where a player starts it.
    public class JobTests
    {
        /// <summary>
        /// Path of the cloned level buttons. A "#n" suffix picks a later clone: Grid + "#1" is the
        /// button whose label reads "2", and a bare Grid is level 1.
        /// </summary>
        private const string Grid = "Canvas/LevelsList/screen/Grid/LevelButton(Clone)";
        /// <summary>
        /// Path prefixes of the end, continue and store windows, which the tests join to child
        /// names.
        /// </summary>
        private const string End = "Canvas/EndScreen/screen/window/";
        private const string Continue = "Canvas/ContinueScreen/screen/window/";
        private const string Store = "Canvas/Store/screen/Panel/";

        /// <summary>
        /// Reads the label of each active child under path, in sibling order, so hidden rows drop
        /// out of the comparison. Every active child needs a "Text" child that carries a Text
        /// component.
        /// </summary>
        private static string[] Rows(string path)
        {
            return Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                .Select(t => t.Find("Text").GetComponent<Text>().text).ToArray();
        }

        /// <summary>
        /// Reads Button.interactable, so a button that is shown but locked reads false.
        /// </summary>
        private static bool Enabled(string path)
        {
            return Find(path).GetComponent<Button>().interactable;
        }

        /// <summary>
        /// Sets how many map_01 levels count as done, and the next level started is that count as a
        /// zero-based index. For example, 3 loads map_01_03 and logs level=3.
        /// </summary>
        private static void Completed(int levels)
        {
            PlayerPrefs.SetInt("PREF_LEVELS_COMPLETED_map_01", levels);
        }

        [Fact]
        public void TitleStartsMapAndEscapeClosesPopupsThenQuits()
        {
            using var run = new GameRun();
            // Escape closes an open popup first and does not ask to quit.
            run.Do("click Canvas/PropertiesBtn");
            Assert.True(Shown("Canvas/PropertiesWindow/screen"));
            run.Do("key Escape");
            Assert.False(Shown("Canvas/PropertiesWindow/screen"));
            Assert.False(EngineHost.QuitRequested);

            // The map scene needs about two seconds to come up. Escape there goes back to the
            // title, and a second Escape on the title, with no popup open, asks to quit.
            run.Do("click Canvas/ButtonStart", "wait 2");
            Assert.Equal("MapScene", Scene);
            run.Do("key Escape", "wait 0.1");
            Assert.Equal("StartScene", Scene);
            run.Do("key Escape");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void SettingsSwitchMusicAndSoundsAndKeepThemAcrossRuns()
        {
            using var run = new GameRun();
            // A toggle that is on means the channel is off. Switching both on mutes the music and
            // the sounds, and after the restart the saved settings show both toggles still on and
            // the background track silent.
            run.Do("click Canvas/PropertiesBtn", "toggle Canvas/PropertiesWindow/screen/MusicBtn",
                "toggle Canvas/PropertiesWindow/screen/SoundsBtn");
            Assert.False(Find("SoundsController/Background").GetComponent<AudioSource>().isPlaying);
            run.Do("quit");

            run.Restart();
            run.Do("click Canvas/PropertiesBtn");
            Assert.True(Find("Canvas/PropertiesWindow/screen/MusicBtn").GetComponent<Toggle>().isOn);
            Assert.True(Find("Canvas/PropertiesWindow/screen/SoundsBtn").GetComponent<Toggle>().isOn);
            Assert.False(SoundsController.Instance.IsEnableSounds);
            Assert.False(Find("SoundsController/Background").GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void PlayGamesWindowSignsInRestoresAtStartAndLogsOutWithConfirm()
        {
            const string window = "Canvas/GoogleGamesWindow/screen/";
            using var run = new GameRun();
            run.Do("click Canvas/GoogleBtn");
            Assert.True(Shown(window));
            // The Play Games calls are written to the log. A fresh profile reports zero
            // achievements and no score on the level leaderboard.
            var shown = run.Do($"click {window}AchievementsBtn", $"click {window}LeadLevelsBtn");
            Assert.Contains("GPGS / achievements: 0", shown);
            Assert.Contains("GPGS / leaderboard CgkIo5m9qc0WEAIQCg: no score", shown);
            run.Do("quit");

            run.Restart();
            // After the restart the saved sign-in is restored within 0.1 s, without a click.
            Assert.Contains("GPGS / sign in / True", run.Do("wait 0.1"));
            // Logout asks for confirmation first. Cancel leaves the window open and the player
            // signed in; OK signs out and stores google_logged as 0.
            run.Do("click Canvas/GoogleBtn", $"click {window}LogoutBtn");
            Assert.Equal("Sign out of Google Play Games?", Text("Canvas/ConfirmScreen/screen/Message"));
            run.Do("click Canvas/ConfirmScreen/screen/CancelBtn");
            Assert.True(Shown(window));
            Assert.True(GoogleGamesDD.Platform.IsAuthenticated());
            run.Do($"click {window}LogoutBtn", "click Canvas/ConfirmScreen/screen/OkBtn");
            Assert.False(GoogleGamesDD.Platform.IsAuthenticated());
            Assert.Equal(0, PlayerPrefs.GetInt("google_logged"));
        }

        [Fact]
        public void MapCarouselMovesByButtonsAndSwipesAndShowsBattlePanelOnceMapIsDone()
        {
            using var run = new GameRun();
            // All 20 levels of map_01 are done and 4 battles are stored, so the battle counter
            // shows 5, one more than the stored value. The levels panel gives way to the battles
            // panel, and an alert announces that battles are open.
            Completed(20);
            PlayerPrefs.SetInt("PREF_BATTLE_map_01", 4);
            run.Do("click Canvas/ButtonStart", "wait 2");
            Assert.False(Shown("Canvas/MenuSlider/map_01/levels"));
            Assert.Equal("5", Text("Canvas/MenuSlider/map_01/battles/LevelsCompletedText"));
            Assert.True(Shown("Canvas/MenuSlider/map_01/battles/PlayButton"));
            Assert.Equal("Battles are open! Start them from the map.", Text("Canvas/AlertScreen/screen/Message"));
            Assert.False(Shown("Canvas/MenuSlider/map_02/levels/PlayButton"));

            var map = Get<MapSceneController>();
            // NavRight, or a drag of -300, moves one map to the right; a drag of 300 moves one map
            // to the left. Each move is given a second to settle. Level select is off away from
            // map_01, NavRight is off on map_03 and NavLeft is off on map_01.
            run.Do("click Canvas/AlertScreen/screen/OkBtn", "click Canvas/NavRight", "wait 1");
            Assert.Equal("map_02", map.CurrentMapName);
            Assert.False(Enabled("Canvas/LevelSelectButton"));
            run.Do("drag Canvas/MenuSlider -300", "wait 1");
            Assert.Equal("map_03", map.CurrentMapName);
            Assert.False(Enabled("Canvas/NavRight"));
            // NavLeft and then a drag of 300 take two steps back, map_03 to map_02 to map_01.
            run.Do("click Canvas/NavLeft", "drag Canvas/MenuSlider 300", "wait 1");
            Assert.Equal("map_01", map.CurrentMapName);
            Assert.False(Enabled("Canvas/NavLeft"));
            Assert.True(Enabled("Canvas/LevelSelectButton"));
        }

        [Fact]
        public void PlayLoadsNextLevelBehindIndicatorAndShowsStartAdAfterSkipCount()
        {
            using var run = new GameRun();
            Completed(3);
            run.Do("click Canvas/ButtonStart", "wait 2");
            Assert.Equal("3", Text("Canvas/MenuSlider/map_01/levels/LevelsCompletedText"));
            Assert.Equal("20", Text("Canvas/MenuSlider/map_01/levels/LevelsTotalText"));
            // The loading indicator appears as soon as Play is clicked. Three seconds later
            // map_01_03 is loaded, the indicator is gone and the first start logs no ad.
            run.Do("click " + Play);
            Assert.True(Shown("SceneLoadingIndicator/Panel"));
            var first = run.Do("wait 3");
            Assert.Equal("map_01_03", Scene);
            Assert.False(Shown("SceneLoadingIndicator/Panel"));
            Assert.Contains("level_start (level_name=map_01, level=3, character=Hiro)", first);
            Assert.DoesNotContain("ad_controller", first);

            // The player leaves through pause, maps and confirm, then starts the same level again.
            // With the default skip count, the first start goes without an ad and this second
            // start logs the start_level ad.
            run.Do("click Canvas/PauseBtn", "click Canvas/PauseScreen/screen/MapsBtn", "click Canvas/ConfirmScreen/screen/OkBtn", "wait 3");
            var second = run.Do("click " + Play, "wait 3");
            Assert.Contains("ad_controller (type=start_level)", second);
            Assert.Contains("level_start (level_name=map_01, level=3, character=Hiro)", second);
        }

        [Fact]
        public void LevelListShowsNumbersStarsLocksBattleButtonAndStartsOpenLevel()
        {
            using var run = new GameRun();
            Completed(2);
            // Stars "3,1" give level 1 three stars and level 2 one star. With 2 levels done, #2
            // (level 3) is the open one and #3 is locked. The battle button stays hidden until the
            // map is done.
            PlayerPrefs.SetString("PREF_STARS_map_01", "3,1");
            run.Do("click Canvas/ButtonStart", "wait 2", "click Canvas/LevelSelectButton");
            Assert.Equal(20, Find("Canvas/LevelsList/screen/Grid").transform.childCount);
            Assert.Equal("2", Text(Grid + "#1/Text"));
            Assert.True(Shown(Grid + "/stars/star3"));
            Assert.True(Shown(Grid + "#1/stars/star1"));
            Assert.False(Shown(Grid + "#1/stars/star2"));
            Assert.True(Enabled(Grid + "#2"));
            Assert.False(Enabled(Grid + "#3"));
            Assert.False(Shown("Canvas/LevelsList/screen/BattleButton"));

            // The count is raised while the list is open. Closing and reopening the list rebuilds
            // it, so #19 is unlocked, and with no battle stored the button reads "Battle 1".
            Completed(20);
            run.Do("click Canvas/LevelsList/screen/CloseBtn", "click Canvas/LevelSelectButton");
            Assert.True(Enabled(Grid + "#19"));
            Assert.Equal("Battle 1", Text("Canvas/LevelsList/screen/BattleButton/Text"));
            // #1 is level 2, so it loads map_01_01 and logs level=1.
            var started = run.Do($"click {Grid}#1", "wait 3");
            Assert.Equal("map_01_01", Scene);
            Assert.Contains("level_start (level_name=map_01, level=1,", started);
        }

        [Fact]
        public void LevelStartListsMissionsOnWelcomeScreenUntilItsTimerCloses()
        {
            using var run = new GameRun();
            Completed(4);
            // With 4 levels done, the level index is 4 and the title reads "Level 5", counting
            // from one. Mission rows are numbered from 1, so the third row shows "3". Time stays
            // frozen while the welcome screen is up.
            var started = run.Do("click Canvas/ButtonStart", "wait 2", "click " + Play, "wait 1");
            Assert.Contains("level_start (level_name=map_01, level=4, character=Hiro)", started);
            Assert.Equal("Level 5", Text("Canvas/WelcomeScreen/screen/Title"));
            Assert.Equal(new[] { "Collect stars: 1", "Make a super jump", "Collect coins" }, Rows("Canvas/WelcomeScreen/screen/Missions"));
            Assert.Equal("3", Text("Canvas/WelcomeScreen/screen/Missions/MissionTemplate(Clone)#2/NumberImage/Text"));
            Assert.Equal(0f, Time.timeScale);
            run.Do("wait 3");
            Assert.False(Shown("Canvas/WelcomeScreen/screen"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void PlayingTurnsTowerBouncesAndSuperJumpsAfterThreeFloorsInOneFall()
        {
            using var run = new GameRun();
            run.PlayNext();
            var tower = Find("FloorsGroup").transform;
            // Holding the axis at 1 for 0.1 s turns the tower to 25 degrees. A drag of 20 then
            // turns it back 10, to 15, checked within half a degree.
            run.Do("axis 1", "wait 0.1", "axis 0");
            Assert.Equal(25f, tower.eulerAngles.y, 0.5f);
            run.Do("drag FloorsGroup 20");
            Assert.Equal(15f, tower.eulerAngles.y, 0.5f);

            var players = Get<PlayersManager>();
            var hero = Find("Player/Player01").GetComponent<SphereCollider>();
            // Floors are touched one after another with no landing in between. After Floor00 and
            // Floor01 the super jump is still off; Floor02 and Floor03 turn it on.
            run.Do("touch FloorsGroup/Floor00/FloorTrigger", "wait 0.3", "touch FloorsGroup/Floor01/FloorTrigger", "wait 0.3");
            Assert.False(players.IsOnSuperJump);
            run.Do("touch FloorsGroup/Floor02/FloorTrigger", "wait 0.3", "touch FloorsGroup/Floor03/FloorTrigger");
            Assert.True(players.IsOnSuperJump);
            // While the super jump lasts, the hero's collider is a trigger, so the hero falls
            // through floors.
            Assert.True(hero.isTrigger);
            Assert.Equal(2, Get<LevelSceneController>().SuperJumpFloors);
            var camera = Find("MainCamera").transform;
            var cameraY = camera.position.y;
            // Leaving the floor makes the collider solid again and shakes the camera sideways. Its
            // height stays between 1 below and 0.1 above where it was.
            run.Do("leave FloorsGroup/Floor03");
            Assert.False(hero.isTrigger);
            Assert.NotEqual(0f, camera.position.x);
            Assert.InRange(camera.position.y, cameraY - 1f, cameraY + 0.1f);
            // After the shake the camera is about 17 below the top floor, within the 25 that keep it on.
            run.Do("wait 0.6", "touch FloorsGroup/Floor04/FloorTrigger");
            // Floor00 is still on after Floor04. An enemy touched during the super jump does not
            // open the continue screen.
            Assert.True(Shown("FloorsGroup/Floor00"));
            run.Do("touch FloorsGroup/Enemy");
            Assert.False(Shown("Canvas/ContinueScreen/screen"));

            // Landing on a floor bounces the hero up at 10 and keeps the super jump on. An enemy
            // hit 1.3 s later ends it and opens the continue screen.
            run.Do("land FloorsGroup/Floor03");
            Assert.Equal(10f, Find("Player").GetComponent<Rigidbody>().velocity.y);
            Assert.True(players.IsOnSuperJump);
            run.Do("wait 1.3", "touch FloorsGroup/Enemy");
            Assert.False(players.IsOnSuperJump);
            Assert.True(Shown("Canvas/ContinueScreen/screen"));
        }

        [Fact]
        public void CollectingAddsCoinsStarsTimeAndRemembersTreasure()
        {
            using var run = new GameRun();
            // With 16 levels done, the level has a one-minute limit, so the timer starts at 00:59.
            // One coin pickup shows 100 coins, and Star01 marks the first star task.
            Completed(16);
            run.PlayNext();
            Assert.Equal("00:59", Text("Canvas/TimerScreen/view/Text"));
            // The text shows the seconds left as of the next tick: 58 plus 10.
            run.Do("touch FloorsGroup/Coins01", "touch FloorsGroup/Star01", "touch FloorsGroup/TimeBonus");
            Assert.Equal("01:08", Text("Canvas/TimerScreen/view/Text"));
            Assert.Equal("100", Text("Canvas/TopPanel/CoinsBtn/Text"));
            Assert.True(Shown("Canvas/LevelTasks/Star01"));
            Assert.False(Shown("Canvas/LevelTasks/Star02"));
            // The treasure adds 1000 to the 100 already collected, giving 1100. On the pause
            // screen the finished star mission is listed first, as a CompletedTemplate row.
            run.Do("touch FloorsGroup/Treasure", "click Canvas/PauseBtn");
            Assert.Equal(1100, PlayerService.Instance.Coins);
            Assert.Equal(new[] { "Collect stars: 1", "Finish in 1:00" }, Rows("Canvas/PauseScreen/screen/Missions"));
            Assert.Equal("CompletedTemplate(Clone)", Find("Canvas/PauseScreen/screen/Missions").transform.GetChild(0).name);

            // After a confirmed restart the treasure stays gone for this level, while ordinary
            // coins such as Coins03 come back.
            run.Do("click Canvas/PauseScreen/screen/RestartBtn", "click Canvas/ConfirmScreen/screen/OkBtn", "wait 5");
            Assert.False(Find("FloorsGroup/Treasure").activeSelf);
            Assert.True(Find("FloorsGroup/Coins03").activeSelf);
        }

        [Fact]
        public void DamageOpensContinueScreenAndEachWayBackSavesTheHero()
        {
            using var run = new GameRun();
            // Starting with 4500 coins, one life saver and one use of the hero's own skill. After
            // two enemy hits the continue screen shows the life saver counter at 1.
            PlayerService.Instance.Coins = 4500;
            PlayerService.Instance.LifeSavers = 1;
            PlayerService.Instance.SkillOwn = 1;
            run.PlayNext();
            run.Do("touch FloorsGroup/Enemy", "touch FloorsGroup/Enemy");
            Assert.Equal("1", Text(Continue + "UseLifeSaverBtn/Counter/Text"));
            // The life saver is used up, the screen closes, time runs again, and the next hit is
            // absorbed.
            run.Do($"click {Continue}UseLifeSaverBtn", "touch FloorsGroup/Enemy");
            Assert.Equal(0, PlayerService.Instance.LifeSavers);
            Assert.False(Shown("Canvas/ContinueScreen/screen"));
            Assert.Equal(1f, Time.timeScale);

            // Hiro's skill swaps the life saver's god mode for one that the landing ends; the life
            // saver's timer then leaves the bought life's own two seconds alone.
            run.Do("click Canvas/SkillBtn", "wait 0.8", "land FloorsGroup/Floor03", "touch FloorsGroup/Enemy");
            // With no life savers left, that button is locked. Buying an extra life costs 1500,
            // taking the coins from 4500 to 3000, shown as "3,000", and hits are absorbed for a
            // while afterwards.
            Assert.False(Enabled(Continue + "UseLifeSaverBtn"));
            run.Do($"click {Continue}BuyExtraLifeBtn", "touch FloorsGroup/Enemy");
            Assert.Equal(3000, PlayerService.Instance.Coins);
            Assert.Equal("3,000", Text("Canvas/TopPanel/CoinsBtn/Text"));
            Assert.False(Shown("Canvas/ContinueScreen/screen"));
            // A hit 1.5 s later is still absorbed. After one more second a hit opens the continue
            // screen again.
            run.Do("wait 1.5", "touch FloorsGroup/Enemy");
            Assert.False(Shown("Canvas/ContinueScreen/screen"));

            run.Do("wait 1", "touch FloorsGroup/Enemy");
            // The rewarded ad logs the resurrection at level=0 and closes the screen, and the next
            // hit is absorbed.
            var ad = run.Do($"click {Continue}AdBtn", "wait 3", "touch FloorsGroup/Enemy");
            Assert.Contains("resurrect_by_reward (level_name=map_01, level=0, character=Hiro)", ad);
            Assert.False(Shown("Canvas/ContinueScreen/screen"));

            run.Do("wait 6", "touch FloorsGroup/Enemy");
            // Skipping costs 1,500, taking the coins from 3000 to 1500, and loads map_01_01, the
            // level after index 0.
            Assert.Equal("1,500", Text(Continue + "SkipRow/SkipBtn/Text"));
            run.Do($"click {Continue}SkipRow/SkipBtn", "wait 3");
            Assert.Equal(1500, PlayerService.Instance.Coins);
            Assert.Equal("map_01_01", Scene);
        }

        [Fact]
        public void SkillsGiveHiroHighJumpMikoSlowFallAndOfferQuickBuyWhenOut()
        {
            using var run = new GameRun();
            PlayerService.Instance.SkillOwn = 1;
            PlayerService.Instance.Coins = 1000;
            PlayerService.Instance.SetHeroActive(1);
            // Hero 1 is unlocked but Hiro stays selected. Hiro's skill sets the upward speed to
            // 6.5 and uses the single charge.
            run.PlayNext(6f);
            run.Do("click Canvas/SkillBtn");
            Assert.Equal(6.5f, Find("Player").GetComponent<Rigidbody>().velocity.y);
            Assert.Equal("0", Text("Canvas/SkillBtn/Counter/Text"));
            // Pressing the skill with no charges opens the quick buy. Buying spends all 1000 coins
            // and leaves 4 charges.
            run.Do("click Canvas/SkillBtn");
            Assert.True(Shown("Canvas/QuickBuySkill/screen"));
            run.Do("click Canvas/QuickBuySkill/screen/BuyButton");
            Assert.Equal(0, PlayerService.Instance.Coins);
            Assert.Equal("4", Text("Canvas/SkillBtn/Counter/Text"));
            Assert.False(Shown("Canvas/QuickBuySkill/screen"));

            // Choosing Hero01 in the store switches the player to Player02. Its skill uses a
            // charge, 4 to 3, and three seconds later the fall speed is held between -5.3 and
            // -4.9.
            run.Do("click Canvas/TopPanel/CoinsBtn", $"click {Store}Tabs/Tab03Button", $"click {Store}Content/Tab03/Hero01", "wait 5");
            Assert.True(Shown("Player/Player02"));
            run.Do("click Canvas/SkillBtn", "wait 3");
            Assert.Equal("3", Text("Canvas/SkillBtn/Counter/Text"));
            Assert.InRange(Find("Player").GetComponent<Rigidbody>().velocity.y, -5.3f, -4.9f);
        }

        [Fact]
        public void FinishRewardsKeepsBestStarsReportsPlayGamesAndEndsLostOnOpenMissionsOrTimeout()
        {
            using (var run = new GameRun())
            {
                PlayerService.Instance.IsLoggedToGoogle = true;
                // Being signed in sends the results to Play Games. Two stars are taken before the
                // finish; Star03, touched after it, does not count. The result is score=2 and a
                // reward of 200, the same 100 per star as the single-star reward below.
                var won = run.PlayNext() + run.Do("touch FloorsGroup/Star01", "touch FloorsGroup/Star02", "touch FloorsGroup/Finish", "touch FloorsGroup/Star03");
                Assert.Equal("Level complete!", Text(End + "Title"));
                Assert.True(Shown(End + "Stars/Stars02"));
                Assert.Equal("200", Text(End + "Completed/RewardsCountText"));
                Assert.Contains("level_end (level_name=map_01, level=0, character=Hiro, score=2, currency=200, success=1)", won);
                Assert.Contains("GPGS / unlock CgkIo5m9qc0WEAIQAQ: True", won);
                // The leaderboard entry is stored in prefs as 2, and the first level counts as
                // done.
                Assert.Equal(2, PlayerPrefs.GetInt("LB_CgkIo5m9qc0WEAIQBg"));
                Assert.Equal(1, PlayerPrefs.GetInt("PREF_LEVELS_COMPLETED_map_01"));

                // On the replay with one star, the reward is 100 but the stored best stays "2".
                // Coins reach 300 (200 + 100), and the player's star total reaches 3 (2 + 1),
                // counting each run.
                run.Do($"click {End}RepeatBtn", "wait 5", "touch FloorsGroup/Star01", "touch FloorsGroup/Finish");
                Assert.Equal("100", Text(End + "Completed/RewardsCountText"));
                Assert.Equal("2", PlayerPrefs.GetString("PREF_STARS_map_01"));
                Assert.Equal(300, PlayerService.Instance.Coins);
                Assert.Equal(3, PlayerService.Instance.Stars);
            }

            using (var run = new GameRun())
            {
                // With 17 levels done, the level needs a star. Finishing without one fails, lists
                // the open mission and logs success=0, and the completed count stays at 17.
                Completed(17);
                var lost = run.PlayNext() + run.Do("touch FloorsGroup/Finish");
                Assert.Equal("Level failed", Text(End + "Title"));
                Assert.Equal("Collect stars: 1", Text(End + "Missions/IncompletedTemplate(Clone)/Text"));
                Assert.Contains("success=0", lost);
                // After the replay takes the star, 38 s is not enough to end the level. Within the
                // next 10 s the timer runs out and the level fails.
                run.Do($"click {End}RepeatBtn", "wait 5", "touch FloorsGroup/Star01", "wait 38");
                Assert.False(Shown("Canvas/EndScreen/screen"));
                Assert.Contains("Timer completed", run.Do("wait 10"));
                Assert.Equal("Level failed", Text(End + "Title"));
                Assert.Equal(17, PlayerPrefs.GetInt("PREF_LEVELS_COMPLETED_map_01"));
            }
        }

        [Fact]
        public void PauseListsMissionsResumesAndLeavesOrRestartsOnlyAfterConfirm()
        {
            using var run = new GameRun();
            Completed(1);
            // With 1 level done, the level's missions are a star and a super jump. Pausing freezes
            // time, and Resume restores it.
            run.PlayNext();
            run.Do("click Canvas/PauseBtn");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(new[] { "Collect stars: 1", "Make a super jump" }, Rows("Canvas/PauseScreen/screen/Missions"));
            run.Do("click Canvas/PauseScreen/screen/ResumeBtn");
            Assert.False(Shown("Canvas/PauseScreen/screen"));
            Assert.Equal(1f, Time.timeScale);

            run.Do("click Canvas/PauseBtn", "click Canvas/PauseScreen/screen/RestartBtn");
            Assert.Equal("Restart the level?", Text("Canvas/ConfirmScreen/screen/Message"));
            // Cancel on the restart prompt changes nothing, so no level_start appears within 3 s.
            // OK reloads the same level, level=1.
            Assert.DoesNotContain("level_start", run.Do("click Canvas/ConfirmScreen/screen/CancelBtn", "wait 3"));
            var restarted = run.Do("click Canvas/PauseBtn", "click Canvas/PauseScreen/screen/RestartBtn",
                "click Canvas/ConfirmScreen/screen/OkBtn", "wait 3");
            Assert.Contains("level_start (level_name=map_01, level=1,", restarted);

            // Leaving for the map asks with its own message. OK loads MapScene.
            run.Do("click Canvas/PauseBtn", "click Canvas/PauseScreen/screen/MapsBtn");
            Assert.Equal("Leave the level? Its progress will be lost.", Text("Canvas/ConfirmScreen/screen/Message"));
            run.Do("click Canvas/ConfirmScreen/screen/OkBtn", "wait 3");
            Assert.Equal("MapScene", Scene);
        }

        [Fact]
        public void NextRepeatAndSkipMoveOnAndLastLevelReturnsToMap()
        {
            using var run = new GameRun();
            Completed(19);
            PlayerService.Instance.Coins = 1500;
            // #18 is level index 18. Finishing it leaves no mission open, so no Incompleted row is
            // shown.
            run.Do("click Canvas/ButtonStart", "wait 2", "click Canvas/LevelSelectButton", $"click {Grid}#18", "wait 5", "touch FloorsGroup/Finish");
            Assert.False(Shown(End + "Incompleted"));
            // Next starts index 19, the last level of the map, and Repeat restarts that same
            // index.
            var next = run.Do($"click {End}NextBtn", "wait 5");
            Assert.Contains("level_start (level_name=map_01, level=19,", next);
            var repeated = run.Do("touch FloorsGroup/Finish", $"click {End}RepeatBtn", "wait 5");
            Assert.Contains("level_start (level_name=map_01, level=19,", repeated);
            run.Do("touch FloorsGroup/Finish");
            // On the last level Next is off. Skip costs 1500, leaving 0 coins, records 20 levels
            // done and goes back to the map.
            Assert.False(Enabled(End + "NextBtn"));
            run.Do($"click {End}Incompleted/SkipBtn", "wait 3");
            Assert.Equal("MapScene", Scene);
            Assert.Equal(0, PlayerService.Instance.Coins);
            Assert.Equal(20, PlayerPrefs.GetInt("PREF_LEVELS_COMPLETED_map_01"));
        }

        // Floors far below the camera are switched off: the hero goes down floor by floor until
        // the target is on, then touches it.
        private static string TouchDeep(GameRun run, Component target)
        {
            // Takes at most 60 steps while the target is off. Without true,
            // GetComponentsInChildren finds only active triggers, so each step touches the lowest
            // floor that is on, which brings the hero further down. After 60 steps the target is
            // touched regardless.
            for (int i = 0; i < 60 && !target.gameObject.activeInHierarchy; i++)
            {
                // First throws if no active trigger is left under the tower.
                var lowest = Get<FloorsGroup>().GetComponentsInChildren<FloorTrigger>().OrderBy(t => t.transform.position.y).First();
                run.Do($"touch {PathOf(lowest.gameObject)}", "wait 0.3");
            }

            return run.Do($"touch {PathOf(target.gameObject)}");
        }

        [Fact]
        public void BattleGeneratesTowerTimedEveryThirdAndKeepsCount()
        {
            using var run = new GameRun();
            Completed(20);
            PlayerPrefs.SetInt("PREF_BATTLE_INFO", 1);
            // With the map done and no battle stored, the battles play button loads map_01_battle
            // as Battle 1. It needs a star within 30 s, and the tower is generated with more than
            // 10 elements.
            run.Do("click Canvas/ButtonStart", "wait 2", "click Canvas/MenuSlider/map_01/battles/PlayButton", "wait 1");
            Assert.Equal("map_01_battle", Scene);
            Assert.Equal("Battle 1", Text("Canvas/WelcomeScreen/screen/Title"));
            Assert.Equal(new[] { "Collect stars: 1", "Finish in 0:30" }, Rows("Canvas/WelcomeScreen/screen/Missions"));
            Assert.True(Find("FloorsGroup").GetComponentsInChildren<FloorsGeneratedElement>(true).Length > 10);

            run.Do("wait 3");
            var tower = Find("FloorsGroup");
            // The highest star is reached by stepping down the tower, and then the finish is
            // reached the same way. The win logs battle_number=0 and raises the stored battle
            // count to 1.
            TouchDeep(run, tower.GetComponentsInChildren<CollectItemStar>(true).OrderByDescending(s => s.transform.position.y).First());
            var won = TouchDeep(run, tower.GetComponentInChildren<LevelCompleteTrigger>(true));
            Assert.Contains("battle_number=0", won);
            Assert.Contains("success=1", won);
            Assert.Equal(1, PlayerPrefs.GetInt("PREF_BATTLE_map_01"));

            // Battle 2 asks for three stars with no time limit, so once the welcome screen closes
            // the timer view stays hidden.
            run.Do($"click {End}NextBtn", "wait 1");
            Assert.Equal("Battle 2", Text("Canvas/WelcomeScreen/screen/Title"));
            Assert.Equal(new[] { "Collect stars: 3" }, Rows("Canvas/WelcomeScreen/screen/Missions"));
            run.Do("wait 4");
            Assert.False(Shown("Canvas/TimerScreen/view"));
        }

        [Fact]
        public void StoreSellsItemsAndHeroesForCoinsAndCoinPacksOnlyThroughBilling()
        {
            using var run = new GameRun();
            PlayerService.Instance.Coins = 200000;
            PlayerService.Instance.Stars = 100;
            run.Do("click Canvas/ButtonStart", "wait 2", "click Canvas/TopPanel/CoinsBtn",
                $"click {Store}Content/Tab01/LifeSavers/Button", $"click {Store}Content/Tab01/SkillMain/Button",
                $"click {Store}Content/Tab01/SkillOwn/Button");
            // From 200000 coins, the three items leave 193,750, so together they cost 6,250. The
            // counts become 5 life savers, 1 main skill and 5 own skill.
            Assert.Equal((5, 1, 5), (PlayerService.Instance.LifeSavers, PlayerService.Instance.SkillMain, PlayerService.Instance.SkillOwn));
            Assert.Equal("193,750", Text("Canvas/Store/screen/CoinsText"));
            Assert.Equal("5", Text(Store + "Content/Tab01/LifeSavers/CounterText"));

            run.Do($"click {Store}Tabs/Tab03Button");
            // Hero01 costs 150k: 193,750 - 150,000 = 43,750. Buying it selects it, shows the check
            // and hides the price, while Hero02 stays locked.
            Assert.Equal("150k", Text(Store + "Content/Tab03/Hero01/costs/CoinText"));
            Assert.False(Enabled(Store + "Content/Tab03/Hero02"));
            run.Do($"click {Store}Content/Tab03/Hero01");
            Assert.Equal(43750, PlayerService.Instance.Coins);
            Assert.Equal(1, PlayerService.Instance.HeroCurrentIndex);
            Assert.True(Shown(Store + "Content/Tab03/Hero01/CheckImage"));
            Assert.False(Shown(Store + "Content/Tab03/Hero01/costs"));
            // Picking Hero00, which the player already owns, costs nothing and saves hero_current
            // as 0.
            run.Do($"click {Store}Content/Tab03/Hero00");
            Assert.Equal(0, PlayerPrefs.GetInt("hero_current"));
            Assert.Equal(43750, PlayerService.Instance.Coins);

            // A coin pack goes through billing, which fails here by default, so an alert is shown
            // and the coins stay unchanged.
            run.Do($"click {Store}Tabs/Tab02Button", $"click {Store}Content/Tab02/Coins03");
            Assert.Equal("The purchase failed.", Text("Canvas/AlertScreen/screen/Message"));
            Assert.Equal(43750, PlayerService.Instance.Coins);
        }

        [Fact]
        public void LocalizationPicksTableAndFontBySystemLanguageAndMarksMissingTerms()
        {
            using (var run = new GameRun("ru_RU.UTF-8"))
            {
                // The locale passed to the run selects the Russian table and the Cyrillic font,
                // and map titles use that font too.
                run.Do("wait 0.1");
                Assert.Equal("Играть", Text("Canvas/ButtonStart/Text"));
                Assert.Equal("CyrillicFont", Find("Canvas/ButtonStart/Text").GetComponent<Text>().font.name);
                run.Do("click Canvas/ButtonStart", "wait 2");
                Assert.Equal("CyrillicFont", Find("Canvas/MenuSlider/map_01/Title").GetComponent<Text>().font.name);
                // An explicit "en" argument returns the English text whatever the system language.
                // An unknown term comes back in square brackets.
                Assert.Equal("Play", LocalizationService.GetString("button_start", "en"));
                Assert.Equal("[no_such_term]", LocalizationService.GetString("no_such_term"));
            }

            using (var run = new GameRun("en_US.UTF-8"))
            {
                run.Do("wait 0.1");
                Assert.Equal("Play", Text("Canvas/ButtonStart/Text"));
                // An English locale gives the Latin font.
                Assert.Equal("LatinFont", Find("Canvas/ButtonStart/Text").GetComponent<Text>().font.name);
            }
        }

        [Fact]
        public void BetaMenuResetsGivesOpensAllLevelsAndStartsTestScene()
        {
            using var run = new GameRun();
            PlayerService.Instance.SetHeroActive(1);
            PlayerService.Instance.LifeSavers = 3;
            // Each call opens the beta menu again, because the menu closes after each button.
            void Beta(string button) => run.Do("click Canvas/BetaBtn", $"click Canvas/BetaMenuScreen/screen/{button}");

            Beta("AddCoinsBtn");
            Beta("AddStarsBtn");
            Assert.Equal((100000, 100), (PlayerService.Instance.Coins, PlayerService.Instance.Stars));
            Beta("OpenAllLevelsBtn");
            // Open all levels sets map_01 to all 20 done. The star and treasure states written
            // next are there for the reset to clear.
            Assert.Equal(20, MapLevelService.Instance["map_01"].CompletedLevels);
            MapLevelService.SetStateForLevel("stars", "map_01", 0, 3);
            MapLevelService.SetStateForLevel(TeasuresEnum.BigCoins.ToString(), "map_01", 0, CollectableStateEnum.Found);
            // Reset levels sets the completed count to 0, the star list to empty and the treasure
            // state to None.
            Beta("ResetLevelsBtn");
            Assert.Equal(0, MapLevelService.Instance["map_01"].CompletedLevels);
            Assert.Equal("", PlayerPrefs.GetString("PREF_STARS_map_01"));
            Assert.Equal(CollectableStateEnum.None, MapLevelService.GetStateForLevel(TeasuresEnum.BigCoins.ToString(), "map_01", 0));
            Beta("ResetCoinsBtn");
            Beta("ResetStarsBtn");
            Assert.Equal((0, 0), (PlayerService.Instance.Coins, PlayerService.Instance.Stars));
            // Reset store locks hero 1 again, empties the life savers and leaves the menu closed.
            Beta("ResetStoreBtn");
            Assert.False(PlayerService.Instance.IsHeroActive(1));
            Assert.Equal(0, PlayerService.Instance.LifeSavers);
            Assert.False(Shown("Canvas/BetaMenuScreen/screen"));
            Beta("TestSceneBtn");
            run.Do("wait 0.1");
            Assert.Equal("test_jump", Scene);
        }

        [Fact]
        public void TestSceneResetsQualityAdaptionAndGoesBackToStart()
        {
            using var run = new GameRun();
            PlayerService.Instance.GraphicQuality = 2;
            // With quality 2 saved, the test scene keeps level 2 and leaves the QualityAdaption
            // object off.
            run.Do("click Canvas/BetaBtn", "click Canvas/BetaMenuScreen/screen/TestSceneBtn", "wait 0.1");
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.False(Find("QualityAdaption").activeSelf);
            // Reset stores -1 and raises the level to 5, and the adaption then runs. After 3 s it
            // logs Ultra and saves 5.
            run.Do("click Canvas/ResetQualityBtn");
            Assert.Equal(-1, PlayerPrefs.GetInt("graphic_qlt"));
            Assert.Equal(5, QualitySettings.GetQualityLevel());
            Assert.Contains("quality adapted: Ultra", run.Do("wait 3"));
            Assert.Equal(5, PlayerPrefs.GetInt("graphic_qlt"));

            // Start game goes back to StartScene with the debug text hidden.
            run.Do("click Canvas/StartGameBtn", "wait 0.1");
            Assert.Equal("StartScene", Scene);
            Assert.False(Find("DebugText").activeSelf);
        }
    }
}
