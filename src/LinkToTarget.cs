/*
 * Keeps this object at the offset from Target measured at Start, and reapplies it on every physics
 * step.
 */
using UnityEngine;

public class LinkToTarget : MonoBehaviour
{
    public Transform Target;

    private Vector3 _offset;

    void Start()
    {
        _offset = transform.position - Target.position;
    }

    void FixedUpdate()
    {
        transform.position = Target.position + _offset;
    }
}
