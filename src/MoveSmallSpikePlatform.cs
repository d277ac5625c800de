/*
 * Moves a platform sideways at 10 units per second and carries or pushes objects on passengerMask,
 * using the ray origins and spacing from RaycastController. It starts moving delay seconds after
 * being enabled. When it leaves the camera view it flips direction, stops and deactivates itself,
 * so the next activation runs the opposite way. Each frame, CalculatePassengerMovement finds
 * passengers and their pushes, then MovePassengers moves the ones flagged to go first. The
 * platform then translates, and the remaining passengers move last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveSmallSpikePlatform : RaycastController
{

    public LayerMask passengerMask;
    public float delay;


    Vector3 startingPosition;
    bool activated;
    bool direction;
    List<PassengerMovement> passengerMovement;
    Dictionary<Transform, Controller2D> passengerDictionary = new Dictionary<Transform, Controller2D>();



    void Awake()
    {
        startingPosition = transform.localPosition;
    }

    void OnEnable()
    {

        StartCoroutine(DealyStart());

    }

    IEnumerator DealyStart()
    {
        yield return new WaitForSeconds(delay);
        activated = true;


    }



    void OnBecameVisible()
    {
         
    }

    void OnBecameInvisible()
    {
        // Flipping direction here means the next time the object is enabled, the platform travels
        // back the other way.
        if (direction)
        {
            direction = false;

        }
        else
        {
            direction = true;
        }

        activated = false;

        gameObject.SetActive(false);
    }


    void Update()
    {
        if (activated)
        {

            UpdateRaycastOrigins();

            Vector3 velocity = Vector3.zero;
            if (direction == false)
            {
                this.transform.localScale = new Vector3(-1, 1, 0);
            }
            else
            {
                this.transform.localScale = new Vector3(1, 1, 0);
            }

          // The x scale sets both the facing and the sign of the motion. With direction false the
          // scale is -1, giving -1 * -10 = +10 units per second. At 60 fps that is about 0.167
          // units to the right per frame. With direction true the platform moves left.
          velocity.x = transform.localScale.x * -10f * Time.deltaTime; 
            CalculatePassengerMovement(velocity);

            MovePassengers(true);

            transform.Translate(velocity);

            MovePassengers(false);



        }
    }


    void MovePassengers(bool beforeMovePlatform)
    {
        foreach (PassengerMovement passenger in passengerMovement)
        {
            if (!passengerDictionary.ContainsKey(passenger.transform))
            {
                // Each passenger's Controller2D is looked up once and cached by its transform.
                // Entries stay in the dictionary after that.
                passengerDictionary.Add(passenger.transform, passenger.transform.GetComponent<Controller2D>());
            }

            // Passengers being pushed are moved before the platform so it does not overlap them.
            // Riders on top are moved after it.
            if (passenger.moveBeforePlatform == beforeMovePlatform)
            {
                passengerDictionary[passenger.transform].Move(passenger.velocity, passenger.standingOnPlatform);
            }

        }
    }


    void CalculatePassengerMovement(Vector3 velocity)
    {
        HashSet<Transform> movedPassengers = new HashSet<Transform>();
        passengerMovement = new List<PassengerMovement>();

        float directionX = Mathf.Sign(velocity.x);
        float directionY = Mathf.Sign(velocity.y);


        // Update only sets velocity.x, so for this platform this vertical branch is skipped.
        if (velocity.y != 0)
        {
            float rayLength = Mathf.Abs(velocity.y) + skinWidth;

            for (int i = 0; i < verticalRayCount; i++)
            {
                Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
              
                rayOrigin += Vector2.right * (verticalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, passengerMask);

                // A distance of zero means the collider overlaps the ray origin, and such hits are
                // ignored.
                if (hit && hit.distance != 0)
                {
                    // A passenger struck by several rays is recorded only once per frame.
                    if (!movedPassengers.Contains(hit.transform))
                    {
                        movedPassengers.Add(hit.transform);
                        float pushX = (directionY == 1) ? velocity.x : 0;
                        float pushY = velocity.y - (hit.distance - skinWidth) * directionY;

                        passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), directionY == 1, true));

                    }
                }
            }
        }

        if (velocity.x != 0)
        {

            float rayLenth = (Mathf.Abs(velocity.x)) + skinWidth;

            for (int i = 0; i < horizontalRayCount; i++)
            {
                Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
                rayOrigin += Vector2.up * (horizontalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLenth, passengerMask);

                if (hit && hit.distance != 0)
                {
                    if (!movedPassengers.Contains(hit.transform))
                    {
                        movedPassengers.Add(hit.transform);
                        // pushX is the part of the move left after the gap to the passenger
                        // closes. For velocity.x 0.17, a hit at 0.05 and skinWidth 0.015, pushX =
                        // 0.17 - 0.035 = 0.135. The passenger is also nudged down by skinWidth.
                        float pushX = velocity.x - (hit.distance - skinWidth) * directionX;
                        float pushY = -skinWidth;

                        passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), false, true));
                    }
                }
            }
        }


        // Because && binds tighter than ||, this block runs when the platform moves down or purely
        // sideways. Short upward rays from the top edge find riders, which then move the
        // platform's full velocity after the platform itself.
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
                        passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), true, false));
                    }
                }
            }
        }
    }



    /// <summary>
    /// Holds one frame's planned move for a passenger. standingOnPlatform is passed on to
    /// Controller2D.Move, and moveBeforePlatform picks which MovePassengers pass moves it.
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
}
