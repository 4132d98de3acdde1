/*
 * Shifts this object's local Y from its starting height by MaxY times the fraction passed to Move,
 * keeping X and Z.
 */
using UnityEngine;

public class BackgroundPerpectiveItem : MonoBehaviour
{
    public float MaxY;

    float _initialY;

    void Start()
    {
        _initialY = transform.localPosition.y;
    }

    public void Move(float prc)
    {
        var trans = transform.localPosition;
        transform.localPosition = new Vector3(trans.x, _initialY + MaxY * prc, trans.z);
    }
}
