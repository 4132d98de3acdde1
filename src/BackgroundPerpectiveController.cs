/*
 * Moves background layers for parallax based on camera height. Start collects the
 * BackgroundPerpectiveItem components on direct children, sets a scale height and records the
 * camera's starting Y. Each frame, the vertical distance the camera has moved is divided by that
 * scale height and passed to every item's Move. Frames where the distance has not changed are
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundPerpectiveController : MonoBehaviour
{
    public Transform Tower;
    public Transform CustomCamera;

    float _initialY;
    float _lastDelta;

    List<BackgroundPerpectiveItem> _items = new List<BackgroundPerpectiveItem>();
    float _maxY = 50f;

    void Start()
    {
        if (Object.ReferenceEquals(CustomCamera, null) 
            || CustomCamera == null)
        {
            CustomCamera = Camera.main.transform;
        }

        for (int i = 0, n = transform.childCount; i < n; i++)
        {
            var trans = transform.GetChild(i);
            var comp = trans.GetComponent<BackgroundPerpectiveItem>();
            if (comp != null)
                _items.Add(comp);
        }

        if (Tower)
        {
            // The scale height is 80% of the tower renderer's bounds height. For example, a
            // 100-unit tower gives 80, so a camera 40 units from its start yields 0.5.
            _maxY = Tower.GetComponent<Renderer>().bounds.size.y * 0.8f;
        }

        _initialY = CustomCamera.position.y;
    }

    void Update()
    {
        // Abs means moving up or down from the start gives the same fraction.
        var delta = Mathf.Abs(_initialY - CustomCamera.position.y);

        if (delta == _lastDelta)
        {
            return;
        }

        var prc = delta / _maxY;

        foreach (var item in _items)
        {
            item.Move(prc);
        }

        _lastDelta = delta;
    }
}
