using UnityEngine;

public class FloorAutoRotate : MonoBehaviour
{
    public RotateDirectionEnum Direction;
    public float Speed = 1;

    /// <summary>
    /// Starts one looping iTween rotation when Speed is above zero.
    /// </summary>
    void Start()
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
