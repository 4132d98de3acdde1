/*
 * Popup that sets its image and text, then opens through the base Open.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : AbstractPopupComponent
{
    public Image ImageView;
    public Text TextView;

    public void Open(Sprite image, string text)
    {
        ImageView.sprite = image;
        TextView.text = text;

        Open();
    }
}
