/*
 * Each frame writes three lines to a Text: the BigCoins state key for the current map, the raw
 * string stored under it, and the current level's state.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempController : MonoBehaviour
{
    private void Update()
    {
        // Searched every frame; with no LevelSceneController in the scene, the next line throws
        // NullReferenceException.
        var levelController = FindObjectOfType<LevelSceneController>();
        GetComponent<Text>().text = MapLevelService.GetStatePrefKey(TeasuresEnum.BigCoins.ToString(), levelController.MapInfo.Name) + "\n"
                + PlayerPrefs.GetString(MapLevelService.GetStatePrefKey(TeasuresEnum.BigCoins.ToString(), levelController.MapInfo.Name)) + "\n"
                + MapLevelService.GetStateForLevel(TeasuresEnum.BigCoins.ToString(), levelController.MapInfo.Name, levelController.LevelInfo.LevelNumber);

    }
}
