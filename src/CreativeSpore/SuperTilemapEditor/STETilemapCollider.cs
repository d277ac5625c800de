/*
 * Lists the 2D collider component kinds and how a tile's collider is shaped.
 */
using UnityEngine;

namespace CreativeSpore.SuperTilemapEditor
{
    public enum e2DColliderType {
        EdgeCollider2D,
        PolygonCollider2D,
    }
    public enum eTileCollider
    {
        None,
        Full,
        Polygon,

    }
}
