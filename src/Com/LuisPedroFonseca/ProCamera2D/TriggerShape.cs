/*
 * Trigger shapes with explicit values 0 and 1, so stored integers map stably.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TriggerShape
    {
        CIRCLE = 0,
        RECTANGLE = 1
    }
}
