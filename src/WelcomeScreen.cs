/*
 * Level intro popup. On Open it lists the level's missions with running numbers, leaving out the
 * completion task, and sets a title for either a battle or a numbered level. It then opens and
 * starts a timer, and the timer's completion closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeScreen : AbstractPopupComponent
{
    public TimerPanelComponent TimePanel;
    public GameObject PrefabMission;
    public Transform MissionsList;
    public Text TitleText;

    void Start()
    {
        TimePanel.OnCompleted.AddListener(OnCompletedTimer);
        PrefabMission.SetActive(false);
    }

    public override void Open()
    {
        var levelController = GameObject.FindObjectOfType<LevelSceneController>();

        // Without a level controller or level info, the popup stays closed and the timer never
        // starts.
        if (levelController == null || levelController.LevelInfo == null)
        {
            return;
        }

        int number = 0;
        foreach (var module in levelController.LevelMissions)
        {
            // Unlike the end and pause screens, this checks the task type, so every CompleteLevel
            // mission is skipped, not only the shared instance.
            if (module.MissionTask.TaskType == MissionModel.LevelTaskEnum.CompleteLevel)
            {
                continue;
            }

            var go = Instantiate(PrefabMission, MissionsList);
            go.Finds<Text>("NumberImage", "Text").text = (++number).ToString();
            go.Finds<Text>("Text").text = module.MissionTask.ToString();
            go.SetActive(true);
        }

        var battleLevel = FindObjectOfType<BattleLevel>();
        if (battleLevel)
        {
            TitleText.text = string.Format(LocalizationService.GetString("welcome_title_battle"), battleLevel.LevelNumber + 1);
        }
        else
        {
            // Level numbers are zero-based, so level 0 is titled as level 1.
            TitleText.text = string.Format(LocalizationService.GetString("title_welcome"), levelController.LevelInfo.LevelNumber + 1);
        }
        base.Open();
        TimePanel.StartTimer();
    }

    private void OnCompletedTimer()
    {
        Close();
    }
}
