/*
 * Two-state switch naming whether a trigger disables or enables rails.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TriggerRailsMode
    {
        Disable,
        Enable
    }
}
