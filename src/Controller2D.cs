using UnityEngine;

/// <summary>
/// Moves its object by a step, stopped by the colliders on collisionMask, and reports which sides
/// touched. Rays start inside the object's own BoxCollider2D, so the object's own layer must not be
/// in collisionMask.
/// </summary>
public class Controller2D : RaycastController
{
    public LayerMask collisionMask;

    [HideInInspector]
    public CollisionInfo collisions;

    // Set by a Move that ends on the ground with no ground under the leading bottom corner.
    [HideInInspector]
    public bool turnAround;

    // While set, vertical moves pass through floors and ceilings.
    [HideInInspector]
    public bool IgnoreFloor;

    // How far below the leading corner the ground may be before it counts as a ledge.
    const float ledgeDepth = 0.25f;

    /// <summary>
    /// standingOnPlatform is set by a moving platform carrying this object: the move counts as
    /// grounded and leaves turnAround as it was, since the step is the platform's and not a walk.
    /// </summary>
    public void Move(Vector3 velocity, bool standingOnPlatform = false)
    {
        UpdateRaycastOrigins();
        collisions.Reset();

        if (velocity.x != 0)
        {
            HorizontalCollisions(ref velocity);
        }
        if (velocity.y != 0 && !IgnoreFloor)
        {
            VerticalCollisions(ref velocity);
        }

        if (!standingOnPlatform)
        {
            turnAround = velocity.x != 0 && collisions.below && !collisions.left && !collisions.right && AtLedge(velocity);
        }

        transform.position += velocity;

        if (standingOnPlatform)
        {
            collisions.below = true;
        }
    }

    void HorizontalCollisions(ref Vector3 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);
        float rayLength = Mathf.Abs(velocity.x) + skinWidth;

        for (int i = 0; i < horizontalRayCount; i++)
        {
            Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
            rayOrigin += Vector2.up * (horizontalRaySpacing * i);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);

            if (hit)
            {
                // Each hit shortens the step and the rays after it, so the nearest wall wins.
                velocity.x = (hit.distance - skinWidth) * directionX;
                rayLength = hit.distance;

                collisions.left = directionX == -1;
                collisions.right = directionX == 1;
            }
        }
    }

    void VerticalCollisions(ref Vector3 velocity)
    {
        float directionY = Mathf.Sign(velocity.y);
        float rayLength = Mathf.Abs(velocity.y) + skinWidth;

        for (int i = 0; i < verticalRayCount; i++)
        {
            Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
            // Cast from where the horizontal step already took the object.
            rayOrigin += Vector2.right * (verticalRaySpacing * i + velocity.x);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);

            if (hit)
            {
                velocity.y = (hit.distance - skinWidth) * directionY;
                rayLength = hit.distance;

                collisions.below = directionY == -1;
                collisions.above = directionY == 1;
            }
        }
    }

    bool AtLedge(Vector3 velocity)
    {
        Vector2 rayOrigin = (velocity.x < 0) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
        rayOrigin += (Vector2)velocity;
        return !Physics2D.Raycast(rayOrigin, Vector2.down, skinWidth + ledgeDepth, collisionMask);
    }

    public struct CollisionInfo
    {
        public bool above, below;
        public bool left, right;

        public void Reset()
        {
            above = below = false;
            left = right = false;
        }
    }
}
