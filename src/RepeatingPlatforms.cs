/*
 * A platform that slides at a constant speed in one of four directions and carries bodies on the
 * passenger layers along with it. Start caches components, works out ray spacing and turns the
 * chosen direction into a signed speed on one axis; OnEnable does the same mapping and starts a
 * half-second grace window. Each unpaused frame it refreshes its ray origins and raycasts to build
 * a list of passenger moves. It then moves the passengers that must go first, translates itself,
 * and moves the rest. Once it has left a "LevelBoarder" trigger and its sprite is off-screen, it
 * disables itself half a second later, and OnDisable resets its flags for the next enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RepeatingPlatforms : MonoBehaviour
{
    /// <summary>
    /// Layers that the passenger raycasts can hit.
    /// </summary>
    public LayerMask passengerMask;
    SpriteRenderer _spriteRenderer;
    /// <summary>
    /// Signed speed in units per second; the sign gives the direction along the axis chosen by
    /// vertical.
    /// </summary>
    float moveSpeed;
    public PlatfromMoveDirection moveDirection;
    Vector3 startingPosition;
    Vector3 velocity;
    bool activated;
    bool vertical;
    bool wasSeen;
    /// <summary>
    /// Rebuilt every frame by CalculatePassengerMovement and read by both MovePassengers calls, so
    /// it must be computed before either call in Update.
    /// </summary>
    List<PassengerMovement> passengerMovement;  
    /// <summary>
    /// Caches each passenger's Controller2D on first contact so GetComponent runs once per
    /// transform; entries are never removed.
    /// </summary>
    Dictionary<Transform, Controller2D> passengerDictionary = new Dictionary<Transform, Controller2D>();
    /// <summary>
    /// Offset of the editor gizmo icon from the platform position.
    /// </summary>
    public Vector3 PositionAfter;
    public float Speed = 4f;

    /// <summary>
    /// Inset from the collider edges: rays start this far inside the bounds and are lengthened by
    /// the same amount.
    /// </summary>
    public float skinWidth = 0.015f;
    /// <summary>
    /// Both ray counts are clamped to at least 2 in CalculateRaySpacing, so spacing never divides
    /// by zero.
    /// </summary>
    public int horizontalRayCount = 4;
    public int verticalRayCount = 4;

    [HideInInspector]
    public float horizontalRaySpacing;
    [HideInInspector]
    public float verticalRaySpacing;

    [HideInInspector]
    public BoxCollider2D _boxCollider2D;
    public RaycastOrigins raycastOrigins;
    /// <summary>
    /// True until 0.5 s after each enable.
    /// </summary>
    bool gracePeriod = true;
    /// <summary>
    /// Set when the platform leaves a "LevelBoarder" trigger; together with being off-screen, it
    /// starts the delayed disable.
    /// </summary>
    bool exitedLevelBorder;
   
   

    private void Awake()
    {
      
        
    }

    /// <summary>
    /// The components must be fetched before CalculateRaySpacing, which reads _boxCollider2D.
    /// Spacing is taken from the bounds once here, so later changes to the collider size are not
    /// reflected.
    /// </summary>
    void Start()
    {
        startingPosition = transform.position;

        _spriteRenderer = GetComponent<SpriteRenderer>();
        _boxCollider2D = GetComponent<BoxCollider2D>();

        CalculateRaySpacing();

        // Left and Down give negative speeds, Right and Up positive ones; for example, Left with
        // Speed 4 gives moveSpeed -4 on the x axis. A value matching none of the four leaves
        // moveSpeed unchanged.
        if (moveDirection == PlatfromMoveDirection.Left)
        {
            moveSpeed = -Speed;
            vertical = false;
        }
        else if (moveDirection == PlatfromMoveDirection.Right)
        {
            moveSpeed = Speed;
            vertical = false;
        }

        else if (moveDirection == PlatfromMoveDirection.Up)
        {
            moveSpeed = Speed;
            vertical = true;
        }
        else if (moveDirection == PlatfromMoveDirection.Down)
        {
            moveSpeed = -Speed;
            vertical = true;
        }
    }

    private void OnBecameVisible()
    {
        wasSeen = true;
    }

    /// <summary>
    /// OnEnable runs before Start on the first enable, so the direction mapping is already in place
    /// for the first Update.
    /// </summary>
    private void OnEnable()
    {
        activated = true;

        StartCoroutine(gracePeriodZ());

        if (moveDirection == PlatfromMoveDirection.Left)
        {
            moveSpeed = -Speed;
            vertical = false;
        }
        else if (moveDirection == PlatfromMoveDirection.Right)
        {
            moveSpeed = Speed;
            vertical = false;
        }

        else if (moveDirection == PlatfromMoveDirection.Up)
        {
            moveSpeed = Speed;
            vertical = true;
        }
        else if (moveDirection == PlatfromMoveDirection.Down)
        {
            moveSpeed = -Speed;
            vertical = true;
        }
    }

    /// <summary>
    /// The delay counts only while the object stays enabled, because OnDisable stops all coroutines
    /// and sets gracePeriod back to true.
    /// </summary>
    IEnumerator gracePeriodZ()
    {
        yield return new WaitForSeconds(0.5f);
        gracePeriod = false;
    }

    /// <summary>
    /// If the object is disabled some other way first, OnDisable's StopAllCoroutines cancels this.
    /// </summary>
    IEnumerator SetActiveDelay()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        activated = false;

        wasSeen = false;
        gracePeriod = true;
        exitedLevelBorder = false;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "LevelBoarder")
        {
            if(wasSeen)
                if(!gracePeriod)
                { }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "LevelBoarder")
        {
            exitedLevelBorder = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, nothing runs, including the off-screen disable check.
        if (!PauseManager.instance.gameIsPaused)
        {
            if (activated)
            {
                // Origins are refreshed first so the rays follow the platform's position after
                // last frame's Translate.
                UpdateRaycastOrigins();
                velocity = Vector3.zero;

                // velocity is this frame's displacement, not a rate; moveSpeed 4 at deltaTime 0.02
                // gives 0.08 units.
                if (!vertical)
                {
                    velocity.x = moveSpeed * Time.deltaTime;
                    velocity.y = 0;
                }
                else if(vertical)
                {
                    velocity.x = 0;
                    velocity.y = moveSpeed * Time.deltaTime;
                }


                CalculatePassengerMovement(velocity);

                // Pushed passengers move before the platform so it does not overlap them; riders
                // on top of a horizontal or descending platform move after it so they follow its
                // new position.
                MovePassengers(true);
                transform.Translate(velocity);
                MovePassengers(false);
            }

            // This check runs even when not activated. The flag is cleared before starting the
            // coroutine so that only one delayed disable is queued.
            if (!_spriteRenderer.isVisible && exitedLevelBorder)
            {
                exitedLevelBorder = false;
                StartCoroutine(SetActiveDelay());
            }
        }
    }

    /// <summary>
    /// Called twice per frame, and the flag picks which half of passengerMovement moves on that
    /// call.
    /// </summary>
    void MovePassengers(bool beforeMovePlatform)
    {
        foreach (PassengerMovement passenger in passengerMovement)
        {

            if (!passengerDictionary.ContainsKey(passenger.transform))
            {
                passengerDictionary.Add(passenger.transform, passenger.transform.GetComponent<Controller2D>());
            }

            if (passenger.moveBeforePlatform == beforeMovePlatform)
            {
                passengerDictionary[passenger.transform].Move(passenger.velocity, passenger.standingOnPlatform);
            }
        }
    }

    /// <summary>
    /// Three raycast sweeps fill passengerMovement. movedPassengers limits each transform to one
    /// entry per frame, and the earliest sweep that hits it wins.
    /// </summary>
    void CalculatePassengerMovement(Vector3 velocity)
    {
        HashSet<Transform> movedPassengers = new HashSet<Transform>();
        passengerMovement = new List<PassengerMovement>();

        // Mathf.Sign returns 1 for 0, so directionY is 1 on a purely horizontal platform.
        float directionX = Mathf.Sign(velocity.x);
        float directionY = Mathf.Sign(velocity.y);

        // Moving up or down
        if (velocity.y != 0)
        {
            // Reach covers this frame's move plus the skin inset.
            float rayLength = Mathf.Abs(velocity.y) + skinWidth;

            for (int i = 0; i < verticalRayCount; i++)
            {
                // Rays fan rightward from the left corner, spaced by verticalRaySpacing, from the
                // bottom edge when moving down and the top edge when moving up.
                Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
                rayOrigin += Vector2.right * (verticalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, passengerMask);

                // Zero-distance hits, where a ray starts inside a collider, are ignored.
                if (hit && hit.distance != 0)
                {
                    if (!movedPassengers.Contains(hit.transform))
                    {
                        movedPassengers.Add(hit.transform);
                        float pushX = (directionY == 1) ? velocity.x : 0;
                        // The passenger is moved by whatever movement remains after the gap is
                        // closed; moving up 0.08 with hit.distance 0.035 and skin 0.015 leaves a
                        // gap of 0.02, so pushY = 0.06. A platform moving up counts its passengers
                        // as standing on it.
                        float pushY = velocity.y - (hit.distance - skinWidth) * directionY;

                        passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), directionY == 1, true));
                    }
                }
            }
        }

        // Horizontally moving platform
        if (velocity.x != 0)
        {
            // Reach covers this frame's horizontal move plus the skin inset.
            float rayLength = Mathf.Abs(velocity.x) + skinWidth;

            for (int i = 0; i < horizontalRayCount; i++)
            {
                // Rays stack upward from the leading bottom corner, spaced by
                // horizontalRaySpacing.
                Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
                rayOrigin += Vector2.up * (horizontalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, passengerMask);

                if (hit && hit.distance != 0)
                {
                    if (!movedPassengers.Contains(hit.transform))
                    {
                        movedPassengers.Add(hit.transform);
                        // Moving left by 0.08 with hit.distance 0.045 leaves a gap of 0.03, so
                        // pushX = -0.08 + 0.03 = -0.05. pushY adds a small downward nudge.
                        float pushX = velocity.x - (hit.distance - skinWidth) * directionX;
                        float pushY = -skinWidth;

                        passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), false, true));
                    }
                }
            }
        }

        // Passenger on top of a horizontally or downward moving platform
        if (directionY == -1 || velocity.y == 0 && velocity.x != 0)
        {
            // && binds tighter than ||, so this sweep runs when moving down or when moving only
            // sideways. Short upward rays of twice the skin find bodies resting on top; these get
            // the full platform velocity and move after the platform.
            float rayLength = skinWidth * 2;

            for (int i = 0; i < verticalRayCount; i++)
            {
                Vector2 rayOrigin = raycastOrigins.topLeft + Vector2.right * (verticalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up, rayLength, passengerMask);

                if (hit && hit.distance != 0)
                {
                    if (!movedPassengers.Contains(hit.transform))
                    {
                        movedPassengers.Add(hit.transform);
                        float pushX = velocity.x;
                        float pushY = velocity.y;

                        passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), true, false));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Expand with -2 * skinWidth shrinks the bounds by skinWidth on every side before the four
    /// corners are taken.
    /// </summary>
    public void UpdateRaycastOrigins()
    {
        Bounds bounds = _boxCollider2D.bounds;
        bounds.Expand(skinWidth * -2);

        raycastOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);
        raycastOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);
        raycastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
        raycastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
    }

    /// <summary>
    /// Rays are spread evenly so the first and last ones sit on the inset edges; an inner width of
    /// 1.97 with 4 rays gives a spacing of about 0.657.
    /// </summary>
    public void CalculateRaySpacing()
    {
        Bounds bounds = _boxCollider2D.bounds;
        bounds.Expand(skinWidth * -2);

        horizontalRayCount = Mathf.Clamp(horizontalRayCount, 2, int.MaxValue);
        verticalRayCount = Mathf.Clamp(verticalRayCount, 2, int.MaxValue);

        horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
        verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
    }

    /// <summary>
    /// One planned passenger move: its displacement, the standingOnPlatform flag passed to
    /// Controller2D.Move, and whether it moves before the platform.
    /// </summary>
    struct PassengerMovement
    {
        public Transform transform;
        public Vector3 velocity;
        public bool standingOnPlatform;
        public bool moveBeforePlatform;

        public PassengerMovement(Transform _transform, Vector3 _velocity, bool _standingOnPlatform, bool _moveBeforePlatform)
        {
            transform = _transform;
            velocity = _velocity;
            standingOnPlatform = _standingOnPlatform;
            moveBeforePlatform = _moveBeforePlatform;
        }
    }


    /// <summary>
    /// Corners of the collider bounds after they are shrunk by skinWidth, refreshed each active
    /// frame.
    /// </summary>
    public struct RaycastOrigins
    {
        public Vector2 topLeft, topRight;
        public Vector2 bottomLeft, bottomRight;
    }

   
    /// <summary>
    /// Draws an icon named after the object at PositionAfter from the platform, at the platform's
    /// own depth.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        float size = 1f;
        // On the Z axis I put transform.position.z because in my case my
        // 2D object is at this depth, so the icon will be drawn at the same
        // depth
        Vector3 positionOfIcon = new Vector3(transform.position.x + PositionAfter.x,
            transform.position.y + PositionAfter.y,
            transform.position.z);

        Gizmos.DrawIcon(positionOfIcon, transform.name, true);
    }

}
