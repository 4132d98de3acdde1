/*
 * Fills and opens the end-of-level popup from the scene's LevelSceneController. It plays a win or
 * lose sound, shows the image for the earned star count, lists every mission except plain level
 * completion, and then shows the coin summary, a skip offer or neither. Start hides the row
 * prefabs and both panels, so if Open ran before Start, Start would hide whatever Open had just
 * shown. base.Open is called only once all content is in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScreenComponent : AbstractPopupComponent
{
    public Image Stars01;
    public Image Stars02;
    public Image Stars03;
    public AudioClip OpenWinSound;
    public AudioClip OpenLooseSound;
    public float OpenSoundVolume;

    public Button NextButton;
    public Button SkipButton;
    public GameObject CompletedPanel;
    public GameObject IncompletedPanel;
    public VerticalLayoutGroup MissionList;
    public Text TitleText;

    public GameObject PrefabCompletedMission;
    public GameObject PrefabIncompletedMission;

    private void Start()
    {
        // The prefabs are templates kept inactive in the scene; each cloned row is activated after
        // its text is set.
        PrefabCompletedMission.SetActive(false);
        PrefabIncompletedMission.SetActive(false);

        CompletedPanel.SetActive(false);
        IncompletedPanel.SetActive(false);
    }

    public override void Open()
    {
        var levelController = GameObject.FindObjectOfType<LevelSceneController>();

        if (levelController.AllMissionsCompleted)
        {
            SoundsController.Instance.PlayUiSound(OpenSoundVolume, OpenWinSound);
        }
        else
        {
            SoundsController.Instance.PlayUiSound(OpenSoundVolume, OpenLooseSound);
        }

        // Each count turns on its own image; any other value, zero included, leaves all three
        // images unchanged.
        switch (levelController.EarnedStars)
        {
            case 1:
                Stars01.gameObject.SetActive(true);
                break;
            case 2:
                Stars02.gameObject.SetActive(true);
                break;
            case 3:
                Stars03.gameObject.SetActive(true);
                break;
        }


        int number = 0;
        foreach (var mission in levelController.LevelMissions)
        {
            // MissionModel keeps reference equality, so this matches only tasks built from the
            // shared Complete instance.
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
                // Only unfinished missions are numbered, counting among themselves: done, open,
                // open gives the open rows 1 and 2.
                go.Finds<Text>("NumberImage", "Text").text = (++number).ToString();
                go.Finds<Text>("Text").text = mission.ToString();
                go.SetActive(true);
            }
        }

        if (levelController.AllMissionsCompleted)
        {
            CompletedPanel.Finds<Text>("FoundCountText").text = levelController.FoundCoins.ToString("#,##0");
            CompletedPanel.Finds<Text>("RewardsCountText").text = levelController.EarnedCoins.ToString("#,##0");
            CompletedPanel.SetActive(true);
        }
        else
        {
            //Show the skip level panel for a level not completed yet, outside of battles
            if (!IsNotLastLevel && !FindObjectOfType<BattleLevel>())
            {
                IncompletedPanel.SetActive(true);
                SkipButton.transform.Finds<Text>("Text").text = levelController.SkipPrice.ToString("#,##0");
                // The skip button works only when the player holds at least the skip price, so 250
                // coins against a price of 300 disables it.
                SkipButton.interactable = PlayerService.Instance.Coins >= levelController.SkipPrice;
            }
            else
            {
                // With the skip panel hidden, the window is resized by passing -140 to
                // UpdateHeight.
                transform.Finds<ConstraintHeightToObject>("screen", "window").UpdateHeight(-140f);
            }

        }

        //доступность кнопки "далее"
        NextButton.interactable = levelController.AllMissionsCompleted || IsNotLastLevel;

        TitleText.text = levelController.AllMissionsCompleted ? LocalizationService.GetString("title_win") : LocalizationService.GetString("title_loose");

        base.Open();
    }
    
    /// <summary>
    /// True only outside battles and when the level number is below the map's completed count,
    /// which means the level is being replayed. With 5 completed, level 3 gives true and level 5
    /// gives false; missing level or map info gives false.
    /// </summary>
    private bool IsNotLastLevel
    {
        get
        {
            if (FindObjectOfType<BattleLevel>())
            {
                return false;
            }
            var levelController = GameObject.FindObjectOfType<LevelSceneController>();
            return levelController.LevelInfo != null && levelController.MapInfo != null 
                && levelController.LevelInfo.LevelNumber < levelController.MapInfo.CompletedLevels;
        }
    }
}
