/*
 * Shows only the child named "Hero" plus the current hero index as two digits (index 3 gives
 * "Hero03") and hides every other child. If no child matches, all are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButtonHeroIcon : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var childName = string.Format("Hero{0:00}", PlayerService.Instance.HeroCurrentIndex);

        foreach (Transform child in transform)
        {
            if (child.name.Equals(childName))
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
