// Host: registers the scenes and builds the title, map and test scenes (plus the parts every scene shares).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static class Scenes
    {
        public static void RegisterAll()
        {
            EngineHost.SetLayerName(FloorLayer, "Floor");
            EngineHost.RegisterScene("StartScene", BuildStart);
            EngineHost.RegisterScene("MapScene", BuildMap);
            // Twenty level scenes share one builder, LevelScenes.BuildLevel; {i:00} pads the index
            // to two digits, so i = 7 gives "map_01_07" and the names run from map_01_00 to
            // map_01_19.
            for (int i = 0; i < 20; i++)
            {
                EngineHost.RegisterScene($"map_01_{i:00}", LevelScenes.BuildLevel);
            }

            // The battle scene of map_01 has its own builder, LevelScenes.BuildBattle.
            EngineHost.RegisterScene("map_01_battle", LevelScenes.BuildBattle);
            EngineHost.RegisterScene("test_jump", BuildTestJump);
        }

        private static void BuildStart()
        {
            // Each scene builder starts with Managers, so the shared managers exist in whichever
            // scene is loaded first.
            Managers();
            // The canvas and the controller are made with no parent, so both are scene roots.
            var canvas = Ui(null, "Canvas").transform;
            var controller = Obj<StartSceneController>(null, "StartSceneController");
            // These three buttons get no click listener here, and only ButtonStart's caption has a
            // localization term.
            controller.ButtonStart = Button(canvas, "ButtonStart", null, "Start", "button_start");
            controller.PropertiesBtn = Button(canvas, "PropertiesBtn", null, "Settings");
            controller.GoogleBtn = Button(canvas, "GoogleBtn", null, "Play Games");
            // The beta menu is built before BetaBtn so that its Open method can be bound as the
            // button's listener.
            var beta = BetaMenu(canvas);
            Button(canvas, "BetaBtn", beta.Open, "Beta");
            Properties(canvas);
            GoogleGames(canvas);
            Dialogs(canvas);
        }

        private static void BuildMap()
        {
            Managers();
            var canvas = Ui(null, "Canvas").transform;
            var controller = Obj<MapSceneController>(null, "MapSceneController");

            // The slider's OnEnd event calls MapSceneController.UpdateUi, and the two nav buttons
            // call the slider's ShowPrev and ShowNext.
            var slider = Ui<MenuSlider>(canvas, "MenuSlider");
            slider.SpaceBetween = 100f;
            slider.BackScale = new Vector3(0.8f, 0.8f, 1f);
            slider.OnEnd.AddListener(controller.UpdateUi);
            slider.NavLeft = Button(canvas, "NavLeft", slider.ShowPrev, "<");
            slider.NavRight = Button(canvas, "NavRight", slider.ShowNext, ">");
            // Three map pages are made under the slider; the battles flag is true only for map_01,
            // so only that page gets a battles panel.
            foreach (var map in new[] { "map_01", "map_02", "map_03" })
            {
                MapItem(slider.transform, map, map == "map_01");
            }

            // The levels popup is built first so that LevelSelectButton can bind its Open.
            var levels = LevelsList(canvas);
            controller.LevelSelectButton = Button(canvas, "LevelSelectButton", levels.Open, "Levels");
            TopPanel(canvas);
            // Store runs before the IAPController object exists, which works because the only
            // IAPController member it reads is the static Products.
            Store(canvas);
            Obj<IAPController>(null, "IAPController");
            // Unlike the start scene, the map scene binds PropertiesBtn to the settings window's
            // Open.
            var properties = Properties(canvas);
            Button(canvas, "PropertiesBtn", properties.Open, "Settings");
            GoogleGames(canvas);
            Dialogs(canvas);
        }

        private static void BuildTestJump()
        {
            Managers();
            var canvas = Ui(null, "Canvas").transform;
            var controller = Obj<TestMoveSceneController>(null, "TestMoveSceneController");
            // A root of its own: DebugText keeps itself (its whole root) across scene loads.
            var debug = Ui<DebugText>(null, "DebugText");
            debug.TextView = Label(debug.transform, "Text", "");
            debug.IsEnabled = true;
            // QualityAdaption, on Start, applies a stored PlayerService.GraphicQuality and
            // switches itself off; otherwise it keeps measuring the frame rate and stepping
            // quality down.
            Obj<QualityAdaption>(null, "QualityAdaption");
            Button(canvas, "StartGameBtn", controller.StartGame, "Start game");
            Button(canvas, "ResetQualityBtn", controller.ResetQuality, "Reset quality");
        }

        // The kept managers; in a later scene these copies find the kept ones and destroy themselves.
        internal static void Managers()
        {
            // SoundsController gets five AudioSource children, one per field, each on its own
            // named object.
            var sounds = Obj<SoundsController>(null, "SoundsController");
            sounds.AudioSFX = Obj<AudioSource>(sounds.transform, "SFX");
            sounds.AudioObjectSounds = Obj<AudioSource>(sounds.transform, "ObjectSounds");
            sounds.AudioBackground = Obj<AudioSource>(sounds.transform, "Background");
            // Only the background source gets a clip, a placeholder named "music", and it loops.
            sounds.AudioBackground.clip = Clip("music");
            sounds.AudioBackground.loop = true;
            sounds.AudioUiSounds = Obj<AudioSource>(sounds.transform, "UiSounds");
            sounds.AudioSFX2 = Obj<AudioSource>(sounds.transform, "SFX2");

            Obj<FirebaseControllerDD>(null, "FirebaseControllerDD");
            Obj<AdController>(null, "AdController");
            Obj<GoogleGamesDD>(null, "GoogleGamesDD");

            // The loading indicator is a root of its own: a Panel Image with a CanvasGroup, and a
            // Content object holding the "Loading..." label.
            var indicator = Ui<SceneLoadingIndicator>(null, "SceneLoadingIndicator");
            indicator.Panel = Ui<Image>(indicator.transform, "Panel", typeof(CanvasGroup));
            indicator.Content = Ui(indicator.transform, "Content");
            Label(indicator.Content.transform, "Text", "Loading...");

            var fonts = Obj<LocalizationFontController>(null, "LocalizationFontController");
            // The Latin font is the default and the Cyrillic one is set as FontRu; both are fonts
            // made from a name only.
            fonts.FontDefault = new Font("LatinFont");
            fonts.FontRu = new Font("CyrillicFont");
        }

        internal static void Dialogs(Transform canvas)
        {
            // The alert and confirm popups share a layout under their inactive screen: an empty
            // Message label whose font follows the language but which has no term, plus their
            // buttons.
            var alert = Popup<AlertScreenComponent>(canvas, "AlertScreen", out var screen);
            alert.MessageText = Label(screen, "Message", "", null, true);
            alert.OkButton = Button(screen, "OkBtn", null, "OK");

            var confirm = Popup<ConfirmScreenComponent>(canvas, "ConfirmScreen", out screen);
            confirm.MessageText = Label(screen, "Message", "", null, true);
            confirm.OkButton = Button(screen, "OkBtn", null, "OK");
            confirm.CancelButton = Button(screen, "CancelBtn", null, "Cancel");

            var lockScreen = Ui<LockScreen>(canvas, "LockScreen");
            // LockScreen is a plain UI object, not a popup, and its view image starts inactive.
            lockScreen.ScreenView = Image(lockScreen.transform, "view").gameObject.Inactive();
        }

        internal static PropertiesWindow Properties(Transform canvas)
        {
            var window = Popup<PropertiesWindow>(canvas, "PropertiesWindow", out var screen, "Settings", "title_settings");
            // Both toggles ignore the new bool and call UpdateMusicSounds; the lambdas capture
            // window, which is assigned before any toggle can change.
            window.MusicBtn = Toggle(screen, "MusicBtn", "Music", "settings_music", _ => window.UpdateMusicSounds());
            window.SoundsBtn = Toggle(screen, "SoundsBtn", "Sounds", "settings_sounds", _ => window.UpdateMusicSounds());
            Button(screen, "CloseBtn", window.Close, "Close");
            return window;
        }

        internal static void GoogleGames(Transform canvas)
        {
            var window = Popup<GoogleGamesWindow>(
                canvas, "GoogleGamesWindow", out var screen, "Google Play Games", "title_google_games");
            Button(screen, "AchievementsBtn", window.ShowAchiev, "Achievements");
            Button(screen, "LeadStarsBtn", window.ShowLeadStars, "Stars");
            Button(screen, "LeadLevelsBtn", window.ShowLeadLevels, "Levels");
            // Logout takes an argument, so it is wrapped in a lambda that passes true.
            Button(screen, "LogoutBtn", () => window.Logout(true), "Log out");
            Button(screen, "CloseBtn", window.Close, "Close");
        }

        private static BetaMenuScreen BetaMenu(Transform canvas)
        {
            // Returned so that BuildStart can bind BetaBtn to its Open.
            var beta = Popup<BetaMenuScreen>(canvas, "BetaMenuScreen", out var screen, "Beta");
            Button(screen, "ResetLevelsBtn", beta.ResetLevels, "Reset levels");
            Button(screen, "ResetCoinsBtn", beta.ResetCoins, "Reset coins");
            Button(screen, "ResetStarsBtn", beta.ResetStars, "Reset stars");
            Button(screen, "ResetStoreBtn", beta.ResetStore, "Reset store");
            Button(screen, "AddCoinsBtn", beta.AddCoins, "+100000 coins");
            Button(screen, "AddStarsBtn", beta.AddStars, "+100 stars");
            Button(screen, "OpenAllLevelsBtn", beta.OpenAllLevels, "Open all levels");
            Button(screen, "TestSceneBtn", beta.StartTestScene, "Test scene");
            Button(screen, "CloseBtn", beta.Close, "Close");
            return beta;
        }

        // One carousel page: MapSceneController reads "levels" (and "battles" where a map has battles).
        private static void MapItem(Transform slider, string name, bool battles)
        {
            var map = Ui(slider, name).Size(600, 900).transform;
            // The title's term is the page name plus "_name", so map_01 gives "map_01_name".
            Label(map, "Title", name, name + "_name", true);
            var levels = Ui(map, "levels").transform;
            Label(levels, "LevelsCompletedText", "0");
            Label(levels, "LevelsTotalText", "0");
            Button(levels, "PlayButton", null, "Play");
            if (battles)
            {
                // The battles panel is made inactive and holds its own completed counter and a
                // Battle button, but no total counter.
                var panel = Ui(map, "battles").Inactive().transform;
                Label(panel, "LevelsCompletedText", "0");
                Button(panel, "PlayButton", null, "Battle");
            }
        }

        private static LevelsListComponent LevelsList(Transform canvas)
        {
            var list = Popup<LevelsListComponent>(canvas, "LevelsList", out var screen, "Levels", "title_levels");
            list.Grid = Ui(screen, "Grid").transform;
            // The LevelButton prefab carries RectTransform, Image, Button and DataComponent; its
            // children are a Text starting at "0" and three inactive star images, star1 to star3.
            var prefab = Prefab("LevelButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(DataComponent));
            Label(prefab.transform, "Text", "0");
            var stars = Ui(prefab.transform, "stars").transform;
            for (int i = 1; i <= 3; i++)
            {
                Image(stars, "star" + i).gameObject.Inactive();
            }

            // prefabLevelButton takes the prefab's Transform, not the GameObject.
            list.prefabLevelButton = prefab.transform;
            list.BattleButton = Button(screen, "BattleButton", list.StarBattle, "Battle");
            Button(screen, "CloseBtn", list.Close, "Close");
            return list;
        }

        internal static void TopPanel(Transform canvas)
        {
            var panel = Ui<TopPanelComponent>(canvas, "TopPanel");
            // Each counter Text is a child of its button, and each TipCounterComponent gets an
            // inactive screen template with a Text.
            panel.CoinsBtn = Button(panel.transform, "CoinsBtn");
            panel.CoinsText = Label(panel.CoinsBtn.transform, "Text", "0");
            panel.StarsBtn = Button(panel.transform, "StarsBtn");
            panel.StarsText = Label(panel.StarsBtn.transform, "Text", "0");
            panel.TipsCoins = Ui<TipCounterComponent>(panel.transform, "TipsCoins");
            TipTemplate(panel.TipsCoins.transform);
            panel.TipsStars = Ui<TipCounterComponent>(panel.transform, "TipsStars");
            TipTemplate(panel.TipsStars.transform);
        }

        // The store and the paths StoreScreenComponent reads under screen/Panel/Content/Tab01..03.
        internal static void Store(Transform canvas)
        {
            var store = Popup<StoreScreenComponent>(canvas, "Store", out var screen, "Store", "title_store");
            store.CurrentCoinsText = Label(screen, "CoinsText", "0");
            var panel = Ui(screen, "Panel").transform;
            var tabs = Ui(panel, "Tabs").transform;
            // Each tab button opens its own index, 0 to 2, through OpenTab.
            store.Tab01Button = Button(tabs, "Tab01Button", () => store.OpenTab(0), "Items");
            store.Tab02Button = Button(tabs, "Tab02Button", () => store.OpenTab(1), "Coins");
            store.Tab03Button = Button(tabs, "Tab03Button", () => store.OpenTab(2), "Heroes");
            var content = Ui(panel, "Content").transform;

            // Tab01 stays active while Tab02 and Tab03 are made inactive, so Items is the only tab
            // content active at build time.
            store.Tab01Content = Ui(content, "Tab01");
            StoreItem(store.Tab01Content.transform, "LifeSavers", store.BuyLifeSaver);
            StoreItem(store.Tab01Content.transform, "SkillMain", store.BuySKillMain);
            StoreItem(store.Tab01Content.transform, "SkillOwn", store.BuySKillOwn);

            store.Tab02Content = Ui(content, "Tab02").Inactive();
            var coins = store.Tab02Content.transform;
            store.CurrentCoins2Text = Label(coins, "CoinsText", "0");
            for (int i = 1; i <= 3; i++)
            {
                // The first three products must be CoinModel, or the cast throws; pack is declared
                // inside the loop, so each button's lambda keeps its own pack.
                var pack = (CoinModel)IAPController.Products[i - 1];
                // The caption uses the current culture's group separators, so an Amount of 100000
                // shows as 100,000 in English.
                Button(coins, $"Coins{i:00}", () => store.BuyInMarket(pack.ShortId), pack.Amount.ToString("#,##0"));
            }

            store.Tab03Content = Ui(content, "Tab03").Inactive();
            for (int i = 0; i < 3; i++)
            {
                // Three hero buttons, Hero00 to Hero02, are captioned Hero 1 to Hero 3; each holds
                // a CheckImage and a costs object with star and coin Texts.
                var hero = Button(store.Tab03Content.transform, $"Hero{i:00}", null, $"Hero {i + 1}").transform;
                Image(hero, "CheckImage");
                var costs = Ui(hero, "costs").transform;
                Label(costs, "StarText", "0");
                Label(costs, "CoinText", "0");
            }

            // TipTemplate returns the screen child, so TipV2Screen goes on that template and not
            // on the TipV2 owner.
            TipTemplate(Ui<TipV2>(screen, "TipV2").transform).AddComponent<TipV2Screen>();
            Button(screen, "CloseBtn", store.Close, "Close");
        }

        private static void StoreItem(Transform tab, string name, UnityAction buy)
        {
            var item = Ui(tab, name).transform;
            // The buy button starts with the caption "0", and the item image gets a placeholder
            // sprite named after the item.
            Button(item, "Button", buy, "0");
            Label(item, "CounterText", "0");
            Image(item, "Image", name);
        }
    }
}
