/*
 * Keeps the camera at a fixed height above a floor. Start records its Y offset from FirstFloor.
 * MoveToFloor tweens linearly to the new floor's Y plus that offset over MoveTime, and ignores a
 * repeated request for the floor it last moved to.
 */
using UnityEngine;

public class CameraFloorLooking : MonoBehaviour
{
    public Transform FirstFloor;
    public float MoveTime = 1.0f;

    float _offset;
    Transform _lastFloor;

    void Start()
    {
        _offset = transform.position.y - FirstFloor.position.y;
    }

    public void MoveToFloor(Transform floor)
    {
        if (_lastFloor == floor)
        {
            return;
        }
        Debug.Log("move to floor: " + floor.gameObject.name);
        iTween.MoveTo(gameObject, iTween.Hash(
              "y", floor.position.y + _offset
              , "time", MoveTime
              , "easetype", iTween.EaseType.linear));

        _lastFloor = floor;
    }
}
