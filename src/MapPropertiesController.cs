/*
 * Per-map settings read by other components: a UI screen tint and an optional player dust prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MapPropertiesController : MonoBehaviour
{
    public Color UiScreenColor;

    public GameObject PlayerDust;
}
