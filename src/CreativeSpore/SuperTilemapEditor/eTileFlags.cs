/*
 * Per-tile bit flags with None as 0; they combine, e.g. FlipV | FlipH is 12.
 */
using UnityEngine;
using System;

namespace CreativeSpore.SuperTilemapEditor
{
    [Flags]
    public enum eTileFlags
    {
        None = 0,
        Updated = 1,
        Rot90 = 2,
        FlipV = 4,
        FlipH = 8,
    }
}
