/*
 * Enumerates collider kinds (none, 2D, 3D) and the value types a parameter can hold, with None as
 * the first member of each.
 */
using CreativeSpore.SuperTilemapEditor;
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

namespace CreativeSpore.SuperTilemapEditor
{
    public enum eColliderType
    {
        None,
        _2D,
        _3D,
    }

    public enum eParameterType
    {
        None,
        Bool,
        Int,
        Float,
        Object,
        String,
    }
}
