using UnityEngine;
using UnityEngine.WSA;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using EasyMobile;
using DG.Tweening;
using UnityEngine.Purchasing;

public class MapPropertiesController : MonoBehaviour
{
    public Color UiScreenColor;

    public GameObject PlayerDust;
}
