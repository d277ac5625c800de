/*
 * Declares a UV mapping choice between stretch and tiling, and a rotation axis choice.
 */
using UnityEngine;

namespace LetterboxCamera
{
    public enum UVMappingMode { STRETCH_MATCH, TILING }

    public enum rotAxis { xAxis, yAxis, zAxis }
}
