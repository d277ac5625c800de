using UnityEngine;

/// <summary>
/// Base of the raycast movers: keeps the corners of the BoxCollider2D, shrunk by skinWidth, and the
/// spacing of the rays cast from its sides. The collider is found on first use, so a subclass may
/// declare its own Awake.
/// </summary>
public class RaycastController : MonoBehaviour
{
    public float skinWidth = 0.015f;
    public int horizontalRayCount = 4;
    public int verticalRayCount = 4;

    [HideInInspector]
    public float horizontalRaySpacing;
    [HideInInspector]
    public float verticalRaySpacing;

    public RaycastOrigins raycastOrigins;

    protected BoxCollider2D _boxCollider2D;

    public void UpdateRaycastOrigins()
    {
        if (_boxCollider2D == null)
        {
            _boxCollider2D = GetComponent<BoxCollider2D>();
            CalculateRaySpacing();
        }

        Bounds bounds = _boxCollider2D.bounds;
        // The rays start inside the collider by skinWidth on every side.
        bounds.Expand(skinWidth * -2);

        raycastOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);
        raycastOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);
        raycastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
        raycastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
    }

    public void CalculateRaySpacing()
    {
        Bounds bounds = _boxCollider2D.bounds;
        bounds.Expand(skinWidth * -2);

        // Two rays per side at least, one at each corner.
        horizontalRayCount = Mathf.Clamp(horizontalRayCount, 2, int.MaxValue);
        verticalRayCount = Mathf.Clamp(verticalRayCount, 2, int.MaxValue);

        horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
        verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
    }

    // Nested, so it does not clash with ProCamera2D's RaycastOrigins where that namespace is used.
    public struct RaycastOrigins
    {
        public Vector2 topLeft, topRight;
        public Vector2 bottomLeft, bottomRight;
    }
}
