using UnityEngine;

public class FloorAutoRotate : MonoBehaviour
{
    public RotateDirectionEnum Direction;
    public float Speed = 1;

    /// <summary>
    /// Starts a new looping iTween rotation every frame while Speed is above zero.
    /// </summary>
    void Update()
    {
        if(Speed <= 0)
            return;

        iTween.RotateBy(gameObject, iTween.Hash(
            "y", 360 * (Direction == RotateDirectionEnum.Clockwise ? 1 : -1), 
            "islocal", true, 
            "speed", Speed,
            "looptype","loop"));
    }
}
