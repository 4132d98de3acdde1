/*
 * Pause popup that wires its properties and Google Games buttons on Start. On each Open it
 * rebuilds the mission list from the scene's LevelSceneController before calling base.Open. Rows
 * follow the end screen's rules: the shared Complete task is left out, and only unfinished
 * missions get running numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreenController : AbstractPopupComponent
{
    public Button PropertiesBtn;
    public Button GoogleGamesBtn;
    public VerticalLayoutGroup MissionList;
    public GameObject PrefabCompletedMission;
    public GameObject PrefabIncompletedMission;

    private void Start()
    {
        // The prefabs stay inactive in the scene; each clone is activated once its text is set.
        PrefabCompletedMission.SetActive(false);
        PrefabIncompletedMission.SetActive(false);

        PropertiesBtn.onClick.AddListener(OnPropertiesClick);
        GoogleGamesBtn.onClick.AddListener(OnGoogleGamesClick);
    }

    private void OnPropertiesClick()
    {
        FindObjectOfType<PropertiesWindow>().Open();
    }

    private void OnGoogleGamesClick()
    {
        FindObjectOfType<GoogleGamesWindow>().Open();
    }

    public override void Open()
    {
        var levelController = GameObject.FindObjectOfType<LevelSceneController>();

        foreach (Transform child in MissionList.transform)
        {
            // Clearing first keeps repeated pauses from stacking duplicate rows; destroyed rows
            // disappear at the end of the frame.
            Destroy(child.gameObject);
        }

        int number = 0;
        foreach (var mission in levelController.LevelMissions)
        {
            if (mission.MissionTask == MissionModel.Complete)
            {
                continue;
            }

            if (mission.IsCompleted)
            {
                var go = Instantiate(PrefabCompletedMission, MissionList.transform);
                go.Finds<Text>("Text").text = mission.ToString();
                go.SetActive(true);
            }
            else
            {
                var go = Instantiate(PrefabIncompletedMission, MissionList.transform);
                go.Finds<Text>("NumberImage", "Text").text = (++number).ToString();
                go.Finds<Text>("Text").text = mission.ToString();
                go.SetActive(true);
            }
        }

        base.Open();
    }
}
