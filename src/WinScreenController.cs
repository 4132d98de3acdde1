/*
 * Level-end popup. Show plays the open sound when a sound controller and clip exist, writes the
 * best jump and coin count, and activates the star image for a 1, 2 or 3 star result. It then sets
 * whether Next can be pressed and opens the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[Obsolete]
public class WinScreenController : AbstractPopupComponent
{
    public Text TextView;
    public Image Stars01;
    public Image Stars02;
    public Image Stars03;

    public AudioClip OpenSound;
    public float OpenSoundVolume = 1;

    public Button NextButton;

    public void Show(int stars, int coins, int bestHight)
    {
        if (SoundsController.Instance != null && OpenSound != null)
        {
            SoundsController.Instance.PlayUiSound(OpenSoundVolume, OpenSound);
        }

        TextView.text = "Best jump: " + bestHight + "m\nCoins: " + coins;

        // Only the image for the given count is turned on, and none is turned off here. Any other
        // count, such as 0, shows no stars.
        switch (stars)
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

        // Next works with at least one star. With no stars, it works only when this level's number
        // is below the map's completed level count.
        NextButton.interactable = stars >= 1 || IsNotLastLevel;

        Open();
    }

    bool IsNotLastLevel
    {
        get
        {
            // A LevelSceneController must be in the scene. Missing level or map info makes this
            // false.
            var levelScene = GameObject.FindObjectOfType<LevelSceneController>();
            return levelScene.LevelInfo != null
                    && levelScene.MapInfo != null
                    && levelScene.LevelInfo.LevelNumber < levelScene.MapInfo.CompletedLevels;
        }
    }
}
