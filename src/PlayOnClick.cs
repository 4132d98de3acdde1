/*
 * Plays Sound at Volume through the shared SoundsController on each click of this button, and does
 * nothing when no controller instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PlayOnClick : MonoBehaviour 
{
    public AudioClip Sound;

    public float Volume = 1;

    void Start ()
    {
        GetComponent<Button>().onClick.AddListener(() =>
            {
                var controller = SoundsController.Instance;

                if (controller == null)
                    return;

                controller.PlayUiSound(Volume, Sound);
            });
    }

}
