/*
 * When the level reports a floor throw flagged as a super jump, runs CameraShaker.Shake(0.5,
 * 0.075) as a coroutine. Other throws are ignored.
 */
using UnityEngine;

public class LevelCameraManager : MonoBehaviour
{
    private LevelEventManager _events;
    private CameraShaker _shaker;

    void Start()
    {
        _events = FindObjectOfType<LevelEventManager>();
        _shaker = FindObjectOfType<CameraShaker>();

        _events.OnThrowFloor += OnThrowFloor;
    }

    void OnThrowFloor(bool superJump)
    {
        if (superJump)
        {
            StartCoroutine(_shaker.Shake(0.5f, 0.075f));
        }
    }
}
