// Host: builds the level scenes (map_01_00 ... map_01_19 share one layout) and the generated battle scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    /// <summary>
    /// Static builders that add objects to the scene being built through Kit's helpers; both public
    /// builders start with Common, which sets up the managers, hero, camera, UI and the tip prefab
    /// the pickups share.
    /// </summary>
    internal static class LevelScenes
    {
        /// <summary>
        /// Vertical spacing between floors, also given to FloorsGroup.Distance and used for stacked
        /// slabs, spawn heights and the finish position.
        /// </summary>
        private const float FloorDistance = 6f;
        /// <summary>
        /// Pickups, the hero and spawn points sit on a circle of this radius; at angle 0 that is z
        /// = -3, the side facing the camera.
        /// </summary>
        private const float TowerRadius = 3f;

        // Pickups, the enemy, the tutorial trigger and the finish are children of the tower, not of
        // its floors: CameraFloorActivator switches floors (with their children) off far from the
        // camera, and these must stay reachable. Only floors and their FloorTriggers switch.
        public static void BuildLevel()
        {
            // Common runs first so that the managers and the tip prefab exist before the pickups
            // refer to the tip.
            var tip = Common();
            var tower = Tower();
            for (int i = 0; i < 8; i++)
            {
                // One slab per floor at y 0, -6, ..., -42; Floor03, for example, sits at -18.
                Floor(Obj(tower, $"Floor{i:00}"), 1).At(0, -FloorDistance * i);
            }

            // Placed between the first floor's slab (y 0) and its FloorTrigger (y -2).
            var tutorial = Obj<TutorialTrigger>(tower, "Tutorial").At(0, -1, -TowerRadius);
            tutorial.TextId = "tutorial_rotate_tower";
            tutorial.Image = Sprite("tutorial_rotate");
            Trigger(tutorial.gameObject, 1f);

            // Most pickups sit at odd multiples of 3 (-3, -9, -15, ...), halfway between two
            // floors; the enemy at -18 and the time bonus at -24 share a floor's height.
            Pickup<CollectItemCoins>(tower, "Coins01", 100, "collect_coins_message", tip).At(0, -3, -TowerRadius);
            Pickup<CollectItemStar>(tower, "Star01", 1, null, tip).At(0, -9, -TowerRadius);
            Pickup<CollectItemCoins>(tower, "Coins02", 200, "collect_coins_message", tip).At(0, -15, -TowerRadius);
            Enemy(tower).At(0, -18, -TowerRadius);
            Pickup<CollectItemStar>(tower, "Star02", 1, null, tip).At(0, -21, -TowerRadius);
            Pickup<CollectItemTime>(tower, "TimeBonus", 10, "collect_time_message", tip).At(0, -24, -TowerRadius);
            Pickup<CollectItemCoins>(tower, "Coins03", 300, "collect_coins_message", tip).At(0, -27, -TowerRadius);
            Pickup<CollectItemStar>(tower, "Star03", 1, null, tip).At(0, -33, -TowerRadius);
            var treasure = Pickup<CollectItemCoins>(tower, "Treasure", 1000, "collect_treasure_message", tip);
            treasure.Treasure = TeasuresEnum.BigCoins;
            treasure.At(0, -39, -TowerRadius);
            // One spacing below the last floor: 6 × 8 = 48, so y -48, at the tower's centre line.
            Finish(tower).At(0, -FloorDistance * 8, 0);
        }

        // BattleLevel generates the floors in LevelSceneController.Start from the prefabs below.
        public static void BuildBattle()
        {
            var tip = Common();
            // Prepend in Tower makes FloorsGroup the first component, then FloorsGeneratorV2 and
            // BattleLevel.
            var tower = Tower(typeof(FloorsGeneratorV2), typeof(BattleLevel));
            var generator = tower.GetComponent<FloorsGeneratorV2>();
            generator.EnemiesPerFloor = 1;
            generator.Enemies2PerFloor = 1;
            generator.PrefabStartFloor = FloorPrefab("StartFloor", 1, 0);
            generator.PrefabEndFloor = FloorPrefab("EndFloor", 1, 0);
            // The finish lives inside the end-floor prefab, 2 below it, so every generated end
            // floor carries its own.
            Finish(generator.PrefabEndFloor.transform).At(0, -2, 0);
            generator.PrefabStar = Holder("Star", h => Pickup<CollectItemStar>(h, "Star", 1, null, tip));
            generator.PrefabEnemy = Holder("Enemy", h => Enemy(h));
            generator.PrefabEnemy2 = Holder("Enemy2", h => Enemy(h));
            generator.PrefabCoins = Holder("Coins", h => Pickup<CollectItemCoins>(h, "Coin", 10, "collect_coins_message", tip));
            // The time bonus prefab is held by BattleLevel, not by the generator.
            tower.GetComponent<BattleLevel>().PrefabTime =
                Holder("TimeBonus", h => Pickup<CollectItemTime>(h, "Time", 15, "collect_time_message", tip));

            // Built outside the list so its treasure can be added first; the treasure sits 1 above
            // the group's first slab, on the front of the tower.
            var treasureGroup = FloorPrefab("group_05-2-CoinsTreasure", 2, 6);
            var treasure = Pickup<CollectItemCoins>(treasureGroup.transform, "Treasure", 500, "collect_treasure_message", tip);
            treasure.Treasure = TeasuresEnum.BigCoins;
            treasure.At(0, 1, -TowerRadius);
            // Each prefab is wrapped in a FloorItem with only Element set; its other fields keep
            // their defaults.
            generator.FloorsPrefabs = new[]
            {
                FloorPrefab("floor_01", 1, 4),
                FloorPrefab("floor_02", 1, 4),
                FloorPrefab("floor_03", 1, 4),
                FloorPrefab("floor_04", 1, 4),
                FloorPrefab("group_01-2-Easy", 2, 6),
                FloorPrefab("group_02-2-WTF", 2, 6),
                FloorPrefab("group_03-4-X", 4, 8),
                FloorPrefab("group_04-3-SuperJump", 3, 6),
                treasureGroup,
            }.Select(prefab => new FloorsGeneratorV2.FloorItem { Element = prefab }).ToArray();
        }

        // Managers, level logic, hero, camera and UI; returns the tip prefab the pickups show.
        private static GameObject Common()
        {
            // Shared managers come first, then this scene's controllers, so the UI built below can
            // point at the LevelSceneController.
            Scenes.Managers();
            Obj<LevelEventManager>(null, "LevelEventManager");
            var level = Obj<LevelSceneController>(null, "LevelSceneController");
            level.SoundDeny = Clip("deny");
            // The player is built before the camera so the camera can be given it as its follow
            // target.
            var player = Player();
            Camera(player);
            Obj<LevelCameraManager>(null, "LevelCameraManager");
            Obj<CameraFloorActivator>(null, "CameraFloorActivator");
            Obj<IAPController>(null, "IAPController");

            // Creation order is child order under the canvas, which is the order Show prints and
            // Find's "#N" counts.
            var canvas = Ui(null, "Canvas").transform;
            Scenes.TopPanel(canvas);
            Hud(canvas, level);
            Welcome(canvas);
            Pause(canvas, level);
            End(canvas, level);
            Continue(canvas, level);
            Timer(canvas);
            Scenes.Store(canvas);
            QuickBuy(canvas);
            Tutorial(canvas);
            Scenes.Properties(canvas);
            Scenes.GoogleGames(canvas);
            Scenes.Dialogs(canvas);

            // The tip prefab is a TextMesh with an Animator and AutoDestroyAnimation; every pickup
            // gets this same object.
            return Prefab("CollectTip", typeof(TextMesh), typeof(Animator), typeof(AutoDestroyAnimation));
        }

        private static Transform Player()
        {
            // The root carries the Rigidbody, the jumper and PlayersManager; this transform is the
            // body that Contact in the host moves.
            var player = Obj(null, "Player", typeof(Rigidbody), typeof(PlayerJumperV3), typeof(PlayersManager));
            // Starts 1 above the first floor, on the same front position of the tower's circle as
            // the pickups.
            player.At(0, 1, -TowerRadius);
            player.GetComponent<PlayerJumperV3>().SuperJumpSound = Clip("super_jump");
            var hiro = Hero<Player01Component>(player.transform, "Player01");
            var miko = Hero<Player02Component>(player.transform, "Player02");
            miko.OwnSkillParticles = Obj<ParticleSystem>(miko.transform, "OwnSkillParticles");
            // The order fixes the heroes' indices: Player01 at 0, Player02 at 1; only Player02 has
            // OwnSkillParticles.
            player.GetComponent<PlayersManager>().Players = new AbstractPlayerComponent[] { hiro, miko };
            return player.transform;
        }

        private static T Hero<T>(Transform player, string name) where T : AbstractPlayerComponent
        {
            // Each hero has its own sphere collider, which the host uses as the hero's side of
            // every contact.
            var hero = Obj<T>(player, name, typeof(SphereCollider), typeof(Animator));
            hero.tag = "Player";
            hero.BlinkObject = Obj(hero.transform, "Model");
            hero.EnchantParticles = Obj<ParticleSystem>(hero.transform, "EnchantParticles");
            hero.FootSteps = Clips("step_1", "step_2");
            hero.DeathSounds = Clips("death");
            return hero;
        }

        // One object follows and shakes: a shake moves it around where it was and puts it back at
        // the end, then CameraFolow2 takes it on.
        private static void Camera(Transform player)
        {
            // Starts 12 units further out than the hero's circle and 6 up, looking at the tower's
            // front.
            var camera = Obj<UnityEngine.Camera>(null, "MainCamera", typeof(CameraFolow2), typeof(CameraShaker)).At(0, 6, -15);
            // Unity's Camera.main finds the camera by this tag.
            camera.tag = "MainCamera";
            camera.GetComponent<CameraFolow2>().target = player;
        }

        private static void Hud(Transform canvas, LevelSceneController level)
        {
            var bar = Ui<LevelProgressBar>(canvas, "ProgressBar");
            // The slider is sized 500 × 20 inside the progress bar.
            Ui<Slider>(bar.transform, "Slider").gameObject.Size(500, 20);
            bar.StarsCanvas = Ui(bar.transform, "Stars").transform;
            bar.StarPrefab = Prefab("ProgressStar", typeof(RectTransform), typeof(Image)).transform;

            level.LevelTasks = Ui(canvas, "LevelTasks").transform;
            for (int i = 1; i <= 3; i++)
            {
                // The three task stars start hidden.
                Image(level.LevelTasks, $"Star{i:00}").gameObject.Inactive();
            }

            // PlayerMessage finds its "Text" itself.
            Label(Ui<PlayerMessage>(canvas, "PlayerMessage").transform, "Text", "", null, true);

            var skill = Button(canvas, "SkillBtn", level.StartSkillOwn);
            // The icon holds one image per hero, in the same order as the Players array.
            var icon = Ui<SkillButtonHeroIcon>(skill.transform, "Icon");
            Image(icon.transform, "Hero00");
            Image(icon.transform, "Hero01");
            level.CounterSkillOwnText = Label(Image(skill.transform, "Counter").transform, "Text", "0");
            level.CounterSkillMainText = Label(canvas, "SkillMainCounter", "0");
            // The pause button calls PauseGame directly on the level controller.
            Button(canvas, "PauseBtn", level.PauseGame, "Pause");
        }

        private static void Welcome(Transform canvas)
        {
            var welcome = Popup<WelcomeScreen>(canvas, "WelcomeScreen", out var screen);
            welcome.TitleText = Label(screen, "Title", "", null, true);
            welcome.MissionsList = Ui<VerticalLayoutGroup>(screen, "Missions").transform;
            welcome.PrefabMission = Row(screen, "MissionTemplate", true);
            welcome.TimePanel = Ui<TimerPanelComponent>(screen, "TimePanel", typeof(Image));
            welcome.TimePanel.gameObject.Size(400, 20);
            // The welcome time panel gets a 3-second timeout.
            welcome.TimePanel.Timeout = 3f;
        }

        private static void Pause(Transform canvas, LevelSceneController level)
        {
            var pause = Popup<PauseScreenController>(canvas, "PauseScreen", out var screen, "Pause", "title_pause");
            pause.MissionList = Ui<VerticalLayoutGroup>(screen, "Missions");
            pause.PrefabCompletedMission = Row(screen, "CompletedTemplate", false);
            pause.PrefabIncompletedMission = Row(screen, "IncompletedTemplate", true);
            Button(screen, "ResumeBtn", level.ResumeGame, "Resume");
            // From the pause screen, Maps and Restart pass true; the end screen's versions pass
            // false.
            Button(screen, "MapsBtn", () => level.OpenMaps(true), "Maps");
            Button(screen, "RestartBtn", () => level.RepeatCurrentLevel(true), "Restart");
            // These two buttons get no action here; the pause controller only receives references
            // to them.
            pause.PropertiesBtn = Button(screen, "PropertiesBtn", null, "Settings");
            pause.GoogleGamesBtn = Button(screen, "GoogleGamesBtn", null, "Play Games");
        }

        private static void End(Transform canvas, LevelSceneController level)
        {
            var end = Popup<EndScreenComponent>(canvas, "EndScreen", out var screen);
            var window = Ui<ConstraintHeightToObject>(screen, "window", typeof(Image));
            var w = window.transform;
            end.TitleText = Label(w, "Title", "", null, true);
            var stars = Ui(w, "Stars").transform;
            end.Stars01 = Image(stars, "Stars01");
            end.Stars02 = Image(stars, "Stars02");
            end.Stars03 = Image(stars, "Stars03");
            // The end screen's three star images start hidden.
            foreach (var image in new[] { end.Stars01, end.Stars02, end.Stars03 })
            {
                image.gameObject.Inactive();
            }

            end.OpenWinSound = Clip("win");
            end.OpenLooseSound = Clip("loose");
            end.OpenSoundVolume = 1f;
            end.MissionList = Ui<VerticalLayoutGroup>(w, "Missions");
            end.PrefabCompletedMission = Row(w, "CompletedTemplate", false);
            end.PrefabIncompletedMission = Row(w, "IncompletedTemplate", true);
            end.CompletedPanel = Ui(w, "Completed");
            Label(end.CompletedPanel.transform, "FoundCountText", "0");
            Label(end.CompletedPanel.transform, "RewardsCountText", "0");
            end.IncompletedPanel = Ui(w, "Incompleted");
            // The skip button sits inside the incompleted panel, so it is shown only with that
            // panel.
            end.SkipButton = Button(end.IncompletedPanel.transform, "SkipBtn", level.SkipCurrentLevel, "0");
            end.NextButton = Button(w, "NextBtn", level.NextLevel, "Next");
            Button(w, "RepeatBtn", () => level.RepeatCurrentLevel(false), "Repeat");
            Button(w, "MapsBtn", () => level.OpenMaps(false), "Maps");
            // Set after MissionList exists: the window's height follows the mission list, plus
            // 600, and is never less than 700.
            window.Source = end.MissionList.transform;
            window.HeightOffest = 600f;
            window.MinHeight = 700f;
        }

        private static void Continue(Transform canvas, LevelSceneController level)
        {
            var popup = Popup<ContinueScreenController>(canvas, "ContinueScreen", out var screen, "Continue?", "title_continue");
            // The continue popup is marked not cancelable.
            popup.IsCancelable = false;
            // The 600 × 800 window is the part the popup animates.
            var window = Ui(screen, "window", typeof(Image)).Size(600, 800);
            popup.AnimateTarget = window;
            var w = window.transform;

            popup.UseLifeSaverButton = Button(w, "UseLifeSaverBtn", null, "Life saver");
            Image(popup.UseLifeSaverButton.transform, "WingIcon");
            Label(Image(popup.UseLifeSaverButton.transform, "Counter").transform, "Text", "0");

            popup.BuyExtraLifeButton = Button(w, "BuyExtraLifeBtn", null, "Buy a life");
            Image(popup.BuyExtraLifeButton.transform, "HeartIcon");
            Label(Image(popup.BuyExtraLifeButton.transform, "BuyImage").transform, "PriceText", "0");

            popup.SponsoredExtraLifeButton = Button(w, "AdBtn", null, "Watch a video");
            // The script hides the skip button's parent when the level can't be skipped.
            popup.SkipButton = Button(Ui(w, "SkipRow").transform, "SkipBtn", level.SkipCurrentLevel, "0");
            // The level controller reaches the popup only through this reference.
            level.ContinueScreen = popup;
        }

        private static void Timer(Transform canvas)
        {
            var timer = Ui<TimerScreen>(canvas, "TimerScreen");
            timer.Target = Image(timer.transform, "view").gameObject;
            // The timer text starts at "00:00" inside the view that TimerScreen switches.
            timer.TextTimer = Label(timer.Target.transform, "Text", "00:00");
        }

        private static void QuickBuy(Transform canvas)
        {
            var quick = Popup<StoreSkillOwnComponent>(canvas, "QuickBuySkill", out var screen, "Quick buy", "title_quick_buy");
            // Both buttons call methods of the same quick-buy component.
            quick.BuyButton = Button(screen, "BuyButton", quick.BuySkill, "0");
            Button(screen, "CloseBtn", quick.Close, "Close");
        }

        private static void Tutorial(Transform canvas)
        {
            var tutorial = Popup<TutorialScreen>(canvas, "TutorialScreen", out var screen);
            tutorial.ImageView = Image(screen, "Image");
            tutorial.TextView = Label(screen, "Text", "", null, true);
            Button(screen, "OkBtn", tutorial.Close, "OK");
        }

        private static Transform Tower(params System.Type[] more)
        {
            var tower = Obj<FloorsRotation>(null, "FloorsGroup", more.Prepend(typeof(FloorsGroup)).ToArray());
            // The group's spacing matches the one used to place floors and slabs here.
            tower.GetComponent<FloorsGroup>().Distance = FloorDistance;
            return tower.transform;
        }

        // A floor (or a group of stacked floors) with a FloorTrigger below each slab.
        private static GameObject Floor(GameObject floor, int slabs)
        {
            // The margin covers the slabs below the first: 0 for one slab, 18 for a four-slab
            // group.
            floor.AddComponent<FloorsGroupItem>().BottomMargin = (slabs - 1) * FloorDistance;
            for (int i = 0; i < slabs; i++)
            {
                // A one-slab floor is its own slab; larger groups get child slabs 6 apart going
                // down.
                var slab = slabs == 1 ? floor : Obj(floor.transform, $"Slab{i}").At(0, -FloorDistance * i);
                slab.layer = FloorLayer;
                // A solid 8 × 0.5 × 8 slab with a trigger of the same size 2 below it.
                Box(slab, new Vector3(8f, 0.5f, 8f), false);
                var trigger = Obj(slab.transform, "FloorTrigger", typeof(FloorTrigger)).At(0, -2f);
                Box(trigger, new Vector3(8f, 0.5f, 8f), true);
            }

            return floor;
        }

        // A floor prefab for the generator, with spawn points spread around its slabs.
        private static GameObject FloorPrefab(string name, int slabs, int points)
        {
            var floor = Floor(Prefab(name), slabs);
            // With no points, as for the start and end floors, no spawn-point object is made.
            if (points > 0)
            {
                var spawns = Obj<FloorsGeneratedRespawnPoints>(floor.transform, "FloorsGeneratedRespawnPoints").transform;
                for (int i = 0; i < points; i++)
                {
                    // Points are spread evenly around the tower and cycle through the slabs: with
                    // 6 points on 2 slabs, point 1 is at 60°, x ≈ 2.6, z = -1.5, y = 1 - 6 = -5;
                    // point 0 is at (0, 1, -3).
                    var angle = 2f * Mathf.PI * i / points;
                    var y = 1f - FloorDistance * (i % slabs);
                    Obj(spawns, $"Point{i}").At(Mathf.Sin(angle) * TowerRadius, y, -Mathf.Cos(angle) * TowerRadius);
                }
            }

            return floor;
        }

        // A prefab whose item sits one level below its root (FloorsGeneratorV2.UpdateCoins expects that).
        private static GameObject Holder(string name, System.Action<Transform> fill)
        {
            var holder = Prefab(name);
            // The item is built under the holder's root, one level below it.
            fill(holder.transform);
            return holder;
        }

        private static T Pickup<T>(Transform parent, string name, int amount, string messageId, GameObject tip)
            where T : AbstractCollectableComponent
        {
            // Each pickup is a trigger with a SoundTrigger that plays clips named after the
            // lower-cased object name ("Coins01" gives "coins01") and an Effect particle child.
            var item = Obj<T>(parent, name, typeof(SoundTrigger));
            item.Amount = amount;
            item.CollectLocalizedMessageId = messageId;
            item.TipPrefab = tip;
            Trigger(item.gameObject);
            var sound = item.GetComponent<SoundTrigger>();
            sound.Sounds = Clips(name.ToLowerInvariant());
            sound.ParticleEffect = Obj<ParticleSystem>(item.transform, "Effect");
            return item;
        }

        private static TakeDamageComponent Enemy(Transform parent)
        {
            // An enemy is only a TakeDamageComponent with a trigger; it has no sound or effect.
            var enemy = Obj<TakeDamageComponent>(parent, "Enemy");
            Trigger(enemy.gameObject);
            return enemy;
        }

        private static LevelCompleteTrigger Finish(Transform parent)
        {
            var finish = Obj<LevelCompleteTrigger>(parent, "Finish");
            // The finish is a trigger box 8 × 1 × 8, as wide as a floor slab.
            Box(finish.gameObject, new Vector3(8f, 1f, 8f), true);
            return finish;
        }
    }
}
