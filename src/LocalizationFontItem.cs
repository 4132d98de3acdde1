/*
 * Marks a Text for font switching and offers inspector menu actions that ask the first controller
 * found to apply the default font, the Russian font or its stored font to all marked texts.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationFontItem : MonoBehaviour
{
    [ContextMenu("Default font")]
    public void UpdateFontDefault()
    {
        var controller = FindObjectOfType<LocalizationFontController>();
        if (controller)
        {
            controller.UpdateFont(controller.FontDefault);
        }
    }

    [ContextMenu("Ru font")]
    public void UpdateFontRu()
    {
        var controller = FindObjectOfType<LocalizationFontController>();
        if (controller)
        {
            controller.UpdateFont(controller.FontRu);
        }
    }

    [ContextMenu("Test font")]
    public void UpdateFontTest()
    {
        // This calls UpdateTexts, which applies the controller's stored font rather than FontTest
        // directly.
        var controller = FindObjectOfType<LocalizationFontController>();
        if (controller)
        {
            controller.UpdateTexts();
        }
    }
}
