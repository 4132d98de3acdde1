/*
 * At start, replaces this object's DustMaker prefab with the map's PlayerDust. If there is no
 * MapPropertiesController or it has no PlayerDust set, the existing prefab stays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[RequireComponent(typeof(DustMaker))]
public class MapPropertiesPlayerDust : MonoBehaviour
{
    private void Start()
    {
        var controller = GameObject.FindObjectOfType<MapPropertiesController>();
        if (!controller)
        {
            return;        
        }

        if (!controller.PlayerDust)
        {
            return;    
        }

        //isntall new dust prefab
        gameObject.GetComponent<DustMaker>().dustPrefab = controller.PlayerDust;
    }
}
