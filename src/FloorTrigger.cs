/*
 * Trigger placed beneath a floor. When PositionTrigger is LowFloor and a collider with a player
 * component enters, it tells that player which floor it left and raises the level's floor-left
 * event. Other colliders are ignored, and OnFloor triggers do nothing.
 */
using UnityEngine;

public class FloorTrigger : MonoBehaviour
{
    private LevelEventManager _events;

    public PositionEnum PositionTrigger = PositionEnum.LowFloor;

    public enum PositionEnum
    {
        LowFloor,
        OnFloor
    }

    void Start()
    {
        _events = FindObjectOfType<LevelEventManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (PositionTrigger == PositionEnum.LowFloor)
        {
            var player = other.GetComponent<AbstractPlayerComponent>();
            if (!player)
            {
                return;
            }

            player.OnFloorLeft(gameObject);

            _events.OnFloorLeftHandler();
        }
    }
}
