/*
 * Drives a walking enemy that patrols, turns at walls and ledges, and chases the player once a
 * forward ray sees them. While the game is unpaused and the knight is active, Update builds a
 * velocity from facing, walking speed and gravity and passes it to Controller2D.Move. The
 * collision flags and the turnAround flag that Move reports feed back into the next frame. Facing
 * is stored as a localScale.x of 1 or -1, and a spawned axe follows the knight and is shown or
 * hidden with it.
 */
using UnityEngine;

public class SpikeKnight : MonoBehaviour {

    public LayerMask sightMask;
    RaycastHit2D hit;
    public GameObject Axe;
    GameObject KnightsWeapon;
    Controller2D controller2D;
    EnemyHealthManager enemyHealthScript;
    Animator anim;
    Player _player;

    public bool isActive = true;
    public float XaxisSpeed;

    public float walkingSpeed;
    float gravity;
    public float timeToJumpApex = .5f;
    public float GravityForce = 3;
    public Vector3 velocity;

    /// <summary>
    /// Awake runs before OnEnable, so the axe exists when OnEnable first activates it. Gravity
    /// follows from jump apex height and time: with GravityForce 3 and timeToJumpApex 0.5, gravity
    /// is -(2*3)/0.25 = -24.
    /// </summary>
    void Awake()
    {
        KnightsWeapon = Instantiate(Axe, new Vector3(transform.position.x - .5f, transform.position.y + 0.2f, 0), Quaternion.identity);
        _player = FindObjectOfType<Player>();
        anim = GetComponent<Animator>();
        controller2D = GetComponent<Controller2D>();
        walkingSpeed = XaxisSpeed;
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
    }

    void Start()
    {
    }

    void OnEnable()
    {
        KnightsWeapon.gameObject.SetActive(true);
        isActive = true;
    }

    void SetActive(bool active)
    {
        isActive = active;
    }

    void OnDisable()
    {
        KnightsWeapon.gameObject.SetActive(false);
        isActive = false;
    }

    void FacePlayer()
    {
        if (_player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        }
    }

    /// <summary>
    /// Casts a 5-unit ray along the facing direction (left when localScale.x is 1) from a point 2
    /// units ahead of the knight and 0.5 below its centre. Only layers in sightMask are hit, and
    /// the result is left in hit for Update.
    /// </summary>
    void HorizontalRays(ref Vector3 velocity)
    {
        float directionX = Mathf.Sign(-transform.localScale.x);
        float rayLength = Mathf.Abs(5);
        Vector2 rayOrigin = new Vector2(transform.position.x - transform.localScale.x * 2, transform.position.y - 0.5f);
        hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, sightMask);
        Debug.DrawRay(rayOrigin, Vector2.right * directionX * rayLength, Color.yellow);
    }

    void Update()
    {
        if (!PauseManager.instance.gameIsPaused)
            if (isActive)
            {
                float targetDistance = Vector3.Distance(transform.position, _player.transform.position);
                var deltaTime = Time.deltaTime;
                // The axe is snapped to the knight every frame, so its offset at spawn lasts only
                // until the first update.
                KnightsWeapon.transform.position = transform.position;




                //gravity
                if (controller2D.collisions.above || controller2D.collisions.below)
                {
                    // Clearing vertical speed on floor or ceiling contact stops gravity from
                    // piling up while the knight stands or bumps its head.
                    velocity.y = 0;
                }
                //kind of copy x axis turn around
                HorizontalRays(ref velocity);

                // Hitting a wall flips the facing, which also turns the sight ray around on the
                // next frame.
                if (controller2D.collisions.left || controller2D.collisions.right)
                {
                    if ((transform.localScale.x) == 1)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, 1);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, 1);
                    }
                }



                    // When the player is seen, the knight faces them, then moves the way the
                    // player's input points, or the way the player faces if there is no input.
                    // walkingSpeed carries the knight's own scale so that the sign cancels in the
                    // final velocity. Example: with input.x 1 and the knight facing -1,
                    // walkingSpeed = XaxisSpeed and velocity.x = -(-1)*XaxisSpeed, so the knight
                    // moves right.
                    if (hit)
                    {
                        FacePlayer();
                        if (_player.input.x == 1)
                        {
                            walkingSpeed = transform.localScale.x * -XaxisSpeed;
                        }
                        else if (_player.input.x == -1)
                        {
                            walkingSpeed = transform.localScale.x * XaxisSpeed;
                        }
                        else if (_player.transform.localScale.x == 1)
                        {
                            //left
                            walkingSpeed = transform.localScale.x * -XaxisSpeed;
                        }
                        else
                        {
                            //right
                            walkingSpeed = transform.localScale.x * XaxisSpeed;
                        }
                        if (controller2D.collisions.left || controller2D.collisions.right)
                        {
                            velocity.x = 0;
                        }
                    }
                    else
                    {
                        // Without sight, velocity.x becomes -localScale.x times XaxisSpeed, so the
                        // knight walks the way it faces.
                        walkingSpeed = XaxisSpeed;
                    }
                

                //creates a deadlock if there is a ledge at the end of a path
                if (controller2D.turnAround)
                {
                    // The flag is cleared here so that one ledge report causes exactly one turn.
                    controller2D.turnAround = false;
                    velocity.x = 0;

                    if ((transform.localScale.x) == 1)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, 1);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, 1);
                    }
                }

                velocity.x = -transform.localScale.x * walkingSpeed;
                // Gravity builds up in velocity.y across frames. The whole velocity is scaled by
                // deltaTime only when it is passed to Move.
                velocity.y += gravity * deltaTime;
                controller2D.Move(velocity * (deltaTime), false);
            }
    }
}
