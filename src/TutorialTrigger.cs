/*
 * On the first collider entering, opens a TutorialScreen with localized text, then destroys itself
 * even when no screen exists.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public string TextId;
    public Sprite Image;

    void OnTriggerEnter(Collider other)
    {
        var screen = FindObjectOfType<TutorialScreen>();
        if (screen)
        {
            screen.Open(Image, LocalizationService.GetString(TextId));
        }

        Destroy(this.gameObject);
    }
}
