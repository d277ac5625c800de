/*
 * Drives a platform that, once Drop is called, sinks at moveSpeed units per second while the
 * player stays on a moving tile, rises back otherwise, and halts once it climbs above where it
 * started. Each active frame refreshes the inset ray origins, casts rays to collect passengers on
 * the passengerMask layers, moves the ones it pushes, translates itself, and then moves the riders
 * on top, so passengers travel with it. Start registers the object with the game manager and
 * deactivates it. OnDisable restores the start position, zero velocity and cleared flags, so a
 * later enable begins fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.UI;

public class LavaPlatform : MonoBehaviour
{
    /// <summary>
    /// Corners of the collider shrunk inward by skinWidth; passenger rays are cast from these.
    /// </summary>
    public struct RaycastOrigins
    {
        public Vector2 topLeft, topRight;
        public Vector2 bottomLeft, bottomRight;
    }

    /// <summary>
    /// Caches each passenger's Controller2D by transform, so GetComponent runs once per passenger
    /// rather than every frame.
    /// </summary>
    private Dictionary<Transform, Controller2D> passengerDictionary = new Dictionary<Transform, Controller2D>();

    public float moveSpeed = 8;

    private Player _player;

    private SpriteRenderer _spriteRenderer;

    /// <summary>
    /// Captured in Start. OnDisable resets to it, and Update uses it as the height ceiling that
    /// ends a rise.
    /// </summary>
    private Vector3 startingPosition;

    private bool activated = false;

    /// <summary>
    /// Rays start this far inside the collider and reach this far past the frame's step, so a
    /// passenger touching the platform is still hit.
    /// </summary>
    public float skinWidth = 0.015f;
    /// <summary>
    /// CalculateRaySpacing clamps these to at least 2, so the spacing division never divides by
    /// zero.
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

    public LayerMask passengerMask;
    public AudioClip popFx;
    public AudioClip shakeFx;

    public Vector3 velocity;

    private bool shake = false;
    private bool wasSeen = false;

    public float timeToJumpApex = 0.5f;

    public float GravityForce = 3;

    private bool OnPlatform = false;

    private void Awake()
    {

    }

    void Start()
    {
        startingPosition = transform.position;
        _player = FindObjectOfType<Player>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        CalculateRaySpacing();
        MainGameManager.instance.AddPowerUpPlatformsToList(gameObject);
        gameObject.SetActive(false);
    }

    void OnBecameVisible()
    {
        wasSeen = true;
    }

    private void OnDisable()
    {
        StopAllCoroutines();

        activated = false;
        shake = false;
        wasSeen = false;

        velocity = Vector3.zero;
        transform.position = startingPosition;
        transform.localScale = new Vector3(1, 1, 0);
    }

    public void NotOnPlatform()
    {
        OnPlatform = false;
    }

    public void Drop()
    {
        activated = true;
        OnPlatform = true;
    }

    void Update()
    {
        if (activated)
        {

            UpdateRaycastOrigins();

            velocity = Vector3.zero;

            if(OnPlatform)
            {
                // Velocity is scaled by deltaTime here, so it is a per-frame displacement and
                // Translate needs no further scaling. With moveSpeed 8 at 60 fps it is about 0.133
                // units per frame.
                velocity.y = -moveSpeed * Time.deltaTime;
            }
            else
            {
                velocity.y = moveSpeed * Time.deltaTime;
            }

            CalculatePassengerMovement(velocity);

            // Pushed passengers move first, so the platform doesn't translate into them. Riders on
            // top move afterwards and follow where the platform landed.
            MovePassengers(true);
            transform.Translate(velocity);
            MovePassengers(false);

            // Only a rise past the start stops the platform; once stopped it stays put until Drop
            // activates it again.
            if (transform.position.y > startingPosition.y)
            {
                velocity = Vector2.zero;
                activated = false;
            }

            // Once the player leaves the moving tile, the platform rises from the next frame on.
            if(!_player.onMovingTile)
            {
                OnPlatform = false; //is jumping on it
            }
        }

    }

    void MovePassengers(bool beforeMovePlatform)
    {
        // Each passenger's controller is cached the first time it is seen. Only entries whose
        // moveBeforePlatform matches this pass are moved.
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
    /// One planned move for a passenger: its displacement, whether it counts as standing on the
    /// platform, and whether it moves before or after the platform.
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

    private List<PassengerMovement> passengerMovement;

    /// PASSENGER MOVEMENT CHECK
    void CalculatePassengerMovement(Vector3 velocity)
    {
        HashSet<Transform> movedPassengers = new HashSet<Transform>();
        // The list is rebuilt on every call. movedPassengers makes sure a transform hit by several
        // rays is added only once.
        passengerMovement = new List<PassengerMovement>();

        // Mathf.Sign returns 1 for zero, so a zero x velocity counts as rightward and a zero y
        // velocity as upward.
        float directionX = Mathf.Sign(velocity.x);
        float directionY = Mathf.Sign(velocity.y);

        // Vertically moving platform
        if (velocity.y != 0)
        {
            // |velocity.y| plus skinWidth, cast from the inset edge, reaches exactly as far as the
            // platform's leading edge travels this frame.
            float rayLength = Mathf.Abs(velocity.y) + skinWidth;

            for (int i = 0; i < verticalRayCount; i++)
            {
                Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
                rayOrigin += Vector2.right * (verticalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, passengerMask);

                if (hit && hit.distance != 0)
                {
                    if (!movedPassengers.Contains(hit.transform))
                    {
                        movedPassengers.Add(hit.transform);
                        float pushX = (directionY == 1) ? velocity.x : 0;
                        // The passenger moves by the platform's step minus the gap already between
                        // them. Rising 0.1 with a hit at 0.05 and skinWidth 0.015 gives 0.1 -
                        // 0.035 = 0.065, which closes the gap exactly.
                        float pushY = velocity.y - (hit.distance - skinWidth) * directionY;

                        // A passenger above a rising platform is flagged as standing on it, and
                        // every entry added here moves before the platform.
                        passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), directionY == 1, true));
                    }
                }
            }
        }
        // Horizontally moving platform
        if (velocity.x != 0)
        {
            float rayLength = Mathf.Abs(velocity.x) + skinWidth;

            for (int i = 0; i < horizontalRayCount; i++)
            {
                Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
                rayOrigin += Vector2.up * (horizontalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, passengerMask);

                if (hit && hit.distance != 0)
                {
                    if (!movedPassengers.Contains(hit.transform))
                    {
                        movedPassengers.Add(hit.transform);

                        float pushX = velocity.x - (hit.distance - skinWidth) * directionX;
                        float pushY = -skinWidth;
                    }
                }
            }
        }

        // Passenger on top of a horizontally or downward moving platform
        if (directionY == -1 || velocity.y == 0 && velocity.x != 0)
        {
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

                        // Riders take the platform's full step and move after it, so a sinking
                        // platform carries them down instead of dropping out from under them.
                        passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), true, false));
                    }
                }
            }
        }
    }

    // Update raycast origins to coincide with the current collision bounds
    public void UpdateRaycastOrigins()
    {
        // The bounds are in world space, so the origins follow the platform each frame. Expanding
        // by -2 × skinWidth trims skinWidth from every side.
        Bounds bounds = _boxCollider2D.bounds;
        bounds.Expand(skinWidth * -2);

        raycastOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);
        raycastOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);
        raycastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
        raycastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
    }
    /// UpDate Raycast Origin AND RAY SPACING
    public void CalculateRaySpacing()
    {
        // Start computes this only once, so a collider resized later keeps the old spacing unless
        // this is called again.
        Bounds bounds = _boxCollider2D.bounds;
        bounds.Expand(skinWidth * -2);
        horizontalRayCount = Mathf.Clamp(horizontalRayCount, 2, int.MaxValue);
        verticalRayCount = Mathf.Clamp(verticalRayCount, 2, int.MaxValue);

        // The inset height or width is divided over count-1 gaps, so the first and last rays sit
        // on the corners. A 2-unit-wide collider with 4 vertical rays gives 1.97 / 3 ≈ 0.657.
        horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
        verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
    }



}
