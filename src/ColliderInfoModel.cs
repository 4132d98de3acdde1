/*
 * Pairs a game object with a world position, both set once by the constructor and publicly
 * writable.
 */
using UnityEngine;

public class ColliderInfoModel
{
    public GameObject Collider;
    public Vector3 Position;

    public ColliderInfoModel(GameObject collider, Vector3 position)
    {
        Collider = collider;
        Position = position;
    }
}
