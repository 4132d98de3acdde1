/*
 * Follows the target every frame with SmoothDamp, keeping the initial offset. With MinOnly set,
 * vertical tracking is clamped to the lowest target height reached so far, so the camera moves
 * down but not back up. FixMinY resets that floor to the current height, and MoveToTarget tweens
 * to the target plus a vertical offset and sets the floor to match.
 */
using UnityEngine;

public class CameraFolow2 : MonoBehaviour
{
    
    public Transform target;
    private Vector3 offset;
    private float _minY;
    public float smoothSpeed = 0.125f;

    public bool MinOnly = true;

    private Vector3 velocity = Vector3.zero;

    void Start()
    {
        
        offset = transform.position - target.position;
        FixMinY();
    }

    public void FixMinY()
    {
        _minY = target.position.y;
    }

    void Update()
    {
        Vector3 desirePosition;
        if (MinOnly)
        {
            if (target.position.y < _minY) _minY = target.position.y;

            desirePosition = target.position;
            if (desirePosition.y > _minY) desirePosition.y = _minY;
        }
        else
        {
            desirePosition = target.position;
        }
        
        // smoothSpeed is the SmoothDamp time; velocity must persist between frames for the damping
        // to stay continuous.
        transform.position = Vector3.SmoothDamp(transform.position, desirePosition + offset, ref velocity, smoothSpeed);

    }

    public void MoveToTarget(float offsetValue)
    {
        Vector3 desirePosition = target.position + offset + Vector3.up * offsetValue;
        _minY = target.position.y + offsetValue;
        iTween.MoveTo(gameObject, iTween.Hash("position", (desirePosition), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
    }
    

}
