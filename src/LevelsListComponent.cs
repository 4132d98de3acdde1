/*
 * Rebuilds the level-select grid for the map chosen in MapSceneController. Each level gets a
 * button with its number, its earned stars and a click handler, and levels unlock up to the next
 * unplayed one. A battle button appears once every level is completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsListComponent : AbstractPopupComponent
{
    public Transform Grid;
    public Transform prefabLevelButton;
    public Button BattleButton;

    public override void Open()
    {
        foreach (Transform child in Grid.transform)
        {
            // Buttons from an earlier Open are removed first; Unity's Destroy takes effect at the
            // end of the frame.
            Destroy(child.gameObject);
        }
        var mapName = FindObjectOfType<MapSceneController>().CurrentMapName;
        var map = MapLevelService.Instance[mapName];

        for (int levelNumber = 0; levelNumber < map.TotalLevels; ++levelNumber)
        {
            var levelButton = Instantiate<Transform>(prefabLevelButton, Grid);
            levelButton.Find("Text").GetComponent<Text>().text = (levelNumber + 1).ToString();
            var data = levelButton.GetComponent<DataComponent>();
            data["mapName"] = mapName;
            data["levelNumber"] = levelNumber;
            // The handler reads its values back from this button's DataComponent rather than from
            // the loop counter, which all lambdas of a for loop would share.
            levelButton.GetComponent<Button>().onClick.AddListener(() => { StartLevel((string)data["mapName"], (int)data["levelNumber"]); });
            for (int i = 1; i <= map[levelNumber].Stars; i++)
            {
                levelButton.Find("stars").Find("star" + i).gameObject.SetActive(true);
            }
            levelButton.gameObject.SetActive(true);
            // Levels up to and including CompletedLevels are playable: with 3 completed, levels 0
            // to 3 (labelled 1 to 4) are enabled.
            levelButton.GetComponent<Button>().interactable = levelNumber <= map.CompletedLevels;
        }
        BattleButton.gameObject.SetActive(false);
        if (map.CompletedLevels == map.TotalLevels)
        {
            BattleButton.transform.GetChild(0).GetComponent<Text>().text = string.Format(LocalizationService.GetString("welcome_title_battle"), MapLevelService.GetBattleLevel(mapName) + 1);
            BattleButton.gameObject.SetActive(true);
        }
        base.Open();
    }

    public void StarBattle()
    {
        // Battles start with level -2; GetLevelSceneName turns any negative number into the battle
        // scene name.
        FindObjectOfType<MapSceneController>().StartLevel(FindObjectOfType<MapSceneController>().CurrentMapName, -2);
    }

    public void StartLevel(string mapName, int levelNumber)
    {
        FindObjectOfType<MapSceneController>().StartLevel(mapName, levelNumber);
    }
}
