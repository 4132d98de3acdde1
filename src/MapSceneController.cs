/*
 * Drives the map selection scene. On Start it fills each map panel under the MenuSlider, matching
 * panels to maps by GameObject name. On the first Update it hides the loading indicator and, one
 * second later, may show a one-time alert that battles are open. Levels start through StartLevel,
 * with the next level taken as the map's CompletedLevels and battles as -2. Escape closes
 * cancelable popups if any are open, and otherwise returns to the start scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapSceneController : MonoBehaviour
{
    public Button LevelSelectButton;
    const string PREF_BATTLE_INFORM = "PREF_BATTLE_INFO";

    private MenuSlider _menu;
    public bool _isLoaded;

    public string CurrentMapName
    {
        get
        {
            return _menu.CurrentItem.name;
        }
    }

    private void Start()
    {
        _menu = FindObjectOfType<MenuSlider>();

        for (int i = 0; i < _menu.Childs.Length; ++i)
        {
            var mapContainer = _menu.Childs[i];
            var map = MapLevelService.Instance[mapContainer.name];
            // A finished map switches its panel to battle mode if it has a battles child, showing
            // the battle level plus one; a map with no levels also passes this test, because 0
            // equals 0.
            if (map.TotalLevels == map.CompletedLevels && mapContainer.Find("battles") != null)
            {
                mapContainer.Find("battles").gameObject.SetActive(true);
                mapContainer.Finds("battles", "LevelsCompletedText").GetComponent<Text>().text = (MapLevelService.GetBattleLevel(mapContainer.name) + 1).ToString();
                mapContainer.Finds("battles", "PlayButton").GetComponent<Button>().onClick.AddListener(StartCurentMapBattle);
                mapContainer.Find("levels").gameObject.SetActive(false);
            }
            else if (mapContainer.Find("levels") != null)
            {
                mapContainer.Finds("levels", "LevelsCompletedText").GetComponent<Text>().text = map.CompletedLevels.ToString();
                mapContainer.Finds("levels", "LevelsTotalText").GetComponent<Text>().text = map.TotalLevels.ToString();
                // The play button shows only while the map still has levels left.
                mapContainer.Finds("levels", "PlayButton").gameObject.SetActive(map.IsActive && map.CompletedLevels < map.TotalLevels);
                mapContainer.Finds("levels", "PlayButton").GetComponent<Button>().onClick.AddListener(StartCurentMapNextLevel);
            }
        }

        new FirebaseControllerDD.LogBuilder(Firebase.Analytics.FirebaseAnalytics.EventLogin).Send();
    }

    private void Update()
    {
        if(!_isLoaded)
        {
            SceneLoadingIndicator.Hide();
            // Invoke calls the method by name, so renaming CheckShowChallengesMessage means
            // changing this string too.
            Invoke("CheckShowChallengesMessage", 1);
            _isLoaded = true;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (AbstractPopupComponent.CurrentPopups.Any())
            {
                AbstractPopupComponent.CloseAllCancelabels();
            }
            else
            {
                SceneManagerService.Instance.LoadScene("StartScene");
            }
        }
    }

    public void UpdateUi()
    {
        if (_menu.CurrentItem == null)
        {
            return;
        }
        var map = MapLevelService.Instance[_menu.CurrentItem.name];
        if (map.IsActive)
        {
            LevelSelectButton.interactable = true;
        }
        else
        {
            LevelSelectButton.interactable = false;
        }
    }

    internal void StartCurentMapNextLevel()
    {
        var map = MapLevelService.Instance[_menu.CurrentItem.name];
        if (!map.IsActive || map.CompletedLevels >= map.TotalLevels)
        {
            Debug.LogWarning("no more levels");
            return;
        }
        // CompletedLevels doubles as the index of the next level: with 3 completed, level 3 (the
        // fourth) starts.
        StartLevel(map.Name, map.CompletedLevels);
    }

    internal void StartCurentMapBattle()
    {
        var map = MapLevelService.Instance[_menu.CurrentItem.name];
        StartLevel(map.Name, -2);
    }

    public void StartLevel(string mapName, int levelNumber)
    {
        SceneManagerService.Instance.LoadLevel(mapName, levelNumber);
    }

    private void CheckShowChallengesMessage()
    {
        var map = MapLevelService.Instance[_menu.CurrentItem.name];
        // The flag is kept in plain PlayerPrefs rather than the encrypted store, and once it is
        // set the alert never shows again.
        if (map.CompletedLevels == map.TotalLevels && PlayerPrefs.GetInt(PREF_BATTLE_INFORM, 0) != 1)
        {
            FindObjectOfType<AlertScreenComponent>().Open(LocalizationService.GetString("battles_allowed"));
            PlayerPrefs.SetInt(PREF_BATTLE_INFORM, 1);
        }
    }
}
