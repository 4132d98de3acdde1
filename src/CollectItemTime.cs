/*
 * On collection, adds Amount seconds to the scene's TimerScreen, or only logs if no timer exists.
 */
using System;
using UnityEngine;

public class CollectItemTime : AbstractCollectableComponent
{
    public override void OnCollect()
    {
        base.OnCollect();

        var screen = FindObjectOfType<TimerScreen>();
        if (!screen)
        {
            Debug.Log("Can't extend time, not found timer");
            return;
        }

        screen.ExtendTimer(TimeSpan.FromSeconds(Amount));
    }
}
