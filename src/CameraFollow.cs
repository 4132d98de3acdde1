/*
 * Camera that follows its target only while the target's APlayerJumper reports falling, keeping
 * its starting offset and never moving up. _minY holds the lowest target height seen, and the
 * camera's vertical target is clamped to it. MoveCameraBy and MoveToTarget shift that floor and
 * tween the camera there over 0.5 s.
 */
using UnityEngine;

[System.Obsolete("All is in Player Jumper")]
public class CameraFollow : MonoBehaviour
{
    public Transform Target;
    public float smoothSpeed = 0.125f;

    private Vector3 _offset;
    private float _minY;

    private Transform _moveSrc;

    private bool _isUpping;

    private APlayerJumper _pj;


    private void Start()
    {
        // Captured once, so the initial placement of the camera relative to the target is kept.
        _offset = transform.position - Target.position;
        _minY = Target.position.y;
        _pj = Target.GetComponent<APlayerJumper>();
    }

    private void FixedUpdate()
    {
        if (!_pj.IsFalling)
            return;

        if (Target.position.y < _minY) _minY = Target.position.y;

        var desirePosition = Target.position;
        // Example: with _minY at -12 and the target at -10, the camera tracks -12.
        if (desirePosition.y > _minY) desirePosition.y = _minY;

        transform.position = desirePosition + _offset;
    }

    public void MoveCameraBy(float distance)
    {
        _minY += distance;
        iTween.MoveTo(gameObject, iTween.Hash("y",(_minY + _offset.y), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
    }

    public void MoveToTarget(float offset)
    {
        var desirePosition = Target.position + _offset + Vector3.up * offset;
        _minY = Target.position.y + offset;
        iTween.MoveTo(gameObject, iTween.Hash("position", (desirePosition), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
    }

}
