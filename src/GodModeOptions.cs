/*
 * Option holder with one ResetOnLanding flag, which is false unless passed to the constructor.
 */
using UnityEngine;

public class GodModeOptions
{
    public bool ResetOnLanding;

    public GodModeOptions(bool resetOnLanding = false)
    {
        ResetOnLanding = resetOnLanding;
    }
}
