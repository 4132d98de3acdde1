/*
 * Base for the component that moves the player between floors; subclasses supply the falling
 * state, floor skipping and jumps. Start finds the scene's LevelEventManager, and each Update
 * compares IsFalling with the previous frame so the start-falling event fires once per transition,
 * not on every falling frame.
 */
using UnityEngine;

public abstract class APlayerJumper : MonoBehaviour
{
    internal LevelEventManager _events;
    public abstract bool IsFalling { get; internal set; }

    public abstract void SkipFloors(int count);
    public abstract void Jump(float distance = 0f);
    /// <summary>
    /// Starts true, so a player who is already falling on the first frame raises no start-falling
    /// event.
    /// </summary>
    private bool _lastWasFalling = true;

    public virtual void ColliderOff()
    {

    }

    public virtual void ColliderOn()
    {

    }

    internal virtual void Start()
    {
        _events = FindObjectOfType<LevelEventManager>();
    }

    internal virtual void Update()
    {
        if (!_lastWasFalling && IsFalling)
            _events.OnPlayerStartFallingHandler();

        _lastWasFalling = IsFalling;
    }

    internal void OnJumpHandler()
    {
        if (_events)
            _events.OnPlayerJumpHandler();
    }

    internal void OnLandingHandler(ColliderInfoModel colliderInfo)
    {
        if (_events)
            _events.OnPlayerLandingHandler(colliderInfo);
    }

}
