/*
 * Each mode is its own bit, so modes combine with bitwise OR, e.g. Self | Group is 5.
 */
using System;
using UnityEngine;

namespace CreativeSpore.SuperTilemapEditor
{
    [Flags]
    public enum eAutotilingMode
    {
        Self = 1 << 0,
        Other = 1 << 1,
        Group = 1 << 2,
        EmptyCells = 1 << 3,
        TilemapBounds = 1 << 4
    }
}
