/*
 * Lists the kinds of shader-based transition effects by name only.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TransitionsFXShaders { Fade, Circle, Shutters, Wipe, Blinds, Texture }
}
