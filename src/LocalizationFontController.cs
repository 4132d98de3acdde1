/*
 * Keeps one persistent instance that picks a font and assigns it to the Text of every
 * LocalizationFontItem in the scene. The font is the test font if one is set, otherwise the
 * Russian or default font by system language. A later duplicate makes the instance reapply its
 * font to the newly loaded scene's items, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LocalizationFontController : MonoBehaviour
{
    public static LocalizationFontController Instance;
    
    public Font FontDefault;
    public Font FontRu;
    public Font FontTest;

    private Font _font;

    private void Start()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            // An assigned FontTest overrides the language choice.
            _font = FontTest;
            if (_font == null)
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Russian:
                        _font = FontRu;
                        break;
                    
                    default:
                        _font = FontDefault;
                        break;
                }
            }

            UpdateTexts();
        }
        
        else if (this != Instance)
        {
            Instance.UpdateTexts();
            Destroy(gameObject);
        }
    }

    [ContextMenu("Apply fonts")]
    public void UpdateTexts()
    {
        var items = FindObjectsOfType<LocalizationFontItem>();
        foreach (var item in items)
        {
            item.GetComponent<Text>().font = _font;
        }
    }

    /// <summary>
    /// Applies the given font without changing _font, so a later UpdateTexts brings back the chosen
    /// font.
    /// </summary>
    public void UpdateFont(Font font)
    {
        var items = FindObjectsOfType<LocalizationFontItem>();
        foreach (var item in items)
        {
            item.GetComponent<Text>().font = font;
        }
    }
}
