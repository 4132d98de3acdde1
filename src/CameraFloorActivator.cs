/*
 * Turns floor groups on and off by their height relative to the main camera. After the level
 * loads, it caches the FloorsGroupItem children and the camera-to-first-floor offset. It then
 * re-evaluates visibility at that point and again whenever a floor is left.
 */
using System.Linq;
using UnityEngine;

public class CameraFloorActivator : MonoBehaviour
{
    private LevelEventManager _events;
    private float _cameraOffset = 0;
    private float _paddintTop = 25;
    private float _paddingBottom = 20;
    private FloorsGroupItem[] _floors;

    void Start()
    {
        _events = FindObjectOfType<LevelEventManager>();
        if (!_events)
        {
            Debug.LogWarning("Can't find event manager");
            return;
        }

        _events.OnFloorLeft += OnFloorLeft;
        _events.OnLevelLoadedLate += OnLevelLoaded;
    }

    private void OnLevelLoaded()
    {
        var group = FindObjectOfType<FloorsGroup>().transform;
        _floors = group.GetChilds<FloorsGroupItem>().ToArray();

        _cameraOffset = Camera.main.transform.position.y - _floors.First().transform.position.y;

        UpdateFloorVisibles();
    }

    void OnFloorLeft()
    {
        UpdateFloorVisibles();
    }

    void UpdateFloorVisibles()
    {
        var camPosY = Camera.main.transform.position.y;

        foreach (var floor in _floors)
        {
            var floorY = floor.transform.position.y + _cameraOffset;
            // Example: with offset 10, a floor at y 0 and zero margins, the floor is active for
            // camera y between -15 and 30.
            var visibleAbs = ((floorY + floor.TopMargin) + _paddingBottom > camPosY) && ((floorY - floor.BottomMargin - _paddintTop) < camPosY);
            floor.gameObject.SetActive(visibleAbs);
        }
    }
}
