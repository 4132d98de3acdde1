using UnityEngine;
using UnityEngine.WSA;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using EasyMobile;
using DG.Tweening;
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
