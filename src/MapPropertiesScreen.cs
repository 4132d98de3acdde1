/*
 * Tints this UI Image with the map controller's UiScreenColor at start. If the scene has no
 * controller, the image keeps its color.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[RequireComponent(typeof(Image))]
public class MapPropertiesScreen : MonoBehaviour
{
    private void Start()
    {
        var controller = GameObject.FindObjectOfType<MapPropertiesController>();
        if (!controller)
        {
            return;        
        }

        GetComponent<Image>().color = controller.UiScreenColor;
    }
}
