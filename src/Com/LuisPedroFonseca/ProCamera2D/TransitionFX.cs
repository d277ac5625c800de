/*
 * Names the axis and the side a transition effect uses, as plain value lists.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TransitionFXDirection
    {
        Horizontal,
        Vertical
    }

    public enum TransitionFXSide
    {
        Left,
        Right,
        Up,
        Down
    }
}
