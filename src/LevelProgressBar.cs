/*
 * Drives a UI slider that shows vertical progress through a level, measured between the highest
 * and lowest floors, and places star markers along it. Start subscribes to the level-loaded event.
 * OnLevelLoaded measures the length and camera offset, sets up the slider and spawns the markers.
 * Update then follows the main camera's y, but only once loading is done.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelProgressBar : MonoBehaviour 
{
    public Transform StarPrefab;
    public Transform StarsCanvas;

    private Slider _slider;
    private float _levelLength;
    private float _cameraOffset;
    private FloorsGroup _floorsGroup;
    private LevelEventManager _events;
    private bool _isLoaded = false;
    private float _lastPos = 0;
    
    private void Start ()
    {
        _slider = this.GetComponentInChildren<Slider>();
        _floorsGroup = FindObjectOfType<FloorsGroup>();
        _events = FindObjectOfType<LevelEventManager>();
        _events.OnLevelLoaded += OnLevelLoaded;
        
    }

    private void OnLevelLoaded()
    {
        // Floors are sorted top-down, so First is the highest floor and Last the lowest; an empty
        // floor group makes First throw.
        var floors = _floorsGroup.transform.GetChilds<FloorsGroupItem>()
            .OrderByDescending(x => x.transform.position.y)
            .ToArray();
        
        var start = floors.First().transform.position.y;
        var end = floors.Last().transform.position.y;
        
        _levelLength = Mathf.Abs(end - start);
        _cameraOffset = Mathf.Abs(Camera.main.transform.position.y - start);
        
        _slider.minValue = 0;
        _slider.maxValue = _levelLength;
        _slider.value = 0;

        var stars = FindObjectsOfType<CollectItemStar>();
        var sliderWidth = _slider.GetComponent<RectTransform>().sizeDelta.x;
        
        Debug.Log("stars: " + stars.Length);
        foreach (var star in stars)
        {
            // y is the star's distance below the top as a fraction of the length: a star 5 units
            // down in a 20-unit level gives 0.25 and sits a quarter of the slider width to the
            // right.
            var y = Mathf.Abs(star.transform.position.y - start) / _levelLength;
            var sliderStar = Instantiate(StarPrefab, StarsCanvas);
            sliderStar.name = string.Format("{0}_{1}", star.name, y);
            sliderStar.transform.localPosition += new Vector3(sliderWidth * y, 0, 0);
        }
        
        Debug.Log(string.Format("Progress length: {0}", _levelLength));
        
        _isLoaded = true;
    }

    private void Update()
    {
        if (!_isLoaded)
        {
            return;
        }
        
        // The camera y, shifted by the offset taken at load, becomes the distance shown on the
        // slider.
        var current = Mathf.Abs(Camera.main.transform.position.y - _cameraOffset);
        // Movements under 0.01 skip the update to avoid needless slider writes.
        if (Math.Abs(current - _lastPos) < 0.01)
        {
            return;
        }
        
        // The value is clamped so the bar never passes its maximum.
        _slider.value = Math.Min(_slider.maxValue, current);
        _lastPos = current;
    }
}
