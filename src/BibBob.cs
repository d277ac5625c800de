/*
 * Drives an enemy that walks, turns at walls or when its Controller2D sets turnAround, and charges
 * at five times walking speed when a ray in its movement direction hits something on sightMask.
 * Unless its parent is tagged "enemy", Start registers it with MainGameManager and disables it.
 * Update does nothing while the game is paused or isActive is false. The Attack coroutine drives
 * two flags: didAttack makes the charge happen, and ReadyToAttack stays false through a further
 * cooldown during which no ray is cast.
 */
using UnityEngine;
using System.Collections;

public class BibBob : MonoBehaviour {


    //Components
    private Controller2D controller2D;
    private EnemyHealthManager enemyHealthScript;
    private Animator anim;
    private Player _player;
    private BoxCollider2D _boxCollider2D;

    //Components Variables
    public LayerMask sightMask;

    //State
    public bool isActive = true;

    //Variables
    public float XaxisSpeed = 0f;
    public float walkingSpeed = 0f;
    public float DelayTime = 1;
    public float FireDistance;
    private bool didAttack = false;
    private bool ReadyToAttack = true;    
    private float gravity;
    public Vector3 velocity;
    public float timeToJumpApex = .5f;
    public float GravityForce = 3.0f;

    // Use this for initialization
    void Start()
    {
        _player = FindObjectOfType<Player>();
        anim = GetComponent<Animator>();
        controller2D = GetComponent<Controller2D>();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        walkingSpeed = XaxisSpeed;
        // The same jump formula, -2h/t²; with the defaults it gives -24.
        gravity = (-(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2));

        // Reads the parent's tag, so the object must have a parent. Children of an "enemy"-tagged
        // parent stay active; any others are handed to MainGameManager and start disabled.
        if(transform.parent.tag != "enemy")
        {
            MainGameManager.instance.AddEnemyToList(this.gameObject);
            gameObject.SetActive(false);
        }
    }

    IEnumerator Attack()
    {
        // Two seconds of charging with animator State 1, then two seconds of cooldown, so a new
        // attack can start at the earliest four seconds after the last one began.
        didAttack = true;
        ReadyToAttack = false;
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(2f);
        anim.SetInteger("State", 0);
        didAttack = false;
        yield return new WaitForSeconds(2f);
        ReadyToAttack = true;
    }

    /// <summary>
    /// Changes only the isActive flag that gates Update, not whether the GameObject is active.
    /// </summary>
    void SetActive(bool active)
    {
        isActive = active;
    }

    void OnDisable()
    {
        // Clears the attack flags so a re-enabled enemy can attack at once; Unity stops this
        // object's coroutines when it is deactivated, so Attack would otherwise leave them
        // mid-cycle.
        velocity = Vector2.zero;
        didAttack = false;
        ReadyToAttack = true;

    }

    void OnEnable()
    {
    }

    void HorizontalRays(ref Vector3 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);
        // The ray starts at the collider's right edge at mid-height and points along the sign of
        // velocity.x; for example, velocity.x = -2 casts 12 units to the left.
        float rayLnegth = Mathf.Abs(velocity.x) + 10;
        Vector2 rayOriginRight = new Vector2(_boxCollider2D.bounds.max.x, _boxCollider2D.bounds.center.y);

        RaycastHit2D hitRight = Physics2D.Raycast(rayOriginRight, Vector2.right * directionX, rayLnegth, sightMask);
        Debug.DrawRay(rayOriginRight, Vector2.right * directionX * rayLnegth, Color.yellow);
        if (hitRight && didAttack == false)
        {
            StartCoroutine(Attack());
        }

    }




    // Update is called once per frame
    void Update()
    {

        if (PauseManager.instance.gameIsPaused == false)
        {

            if (isActive == true)
            {
                float delta = Time.deltaTime;

                // Flips on wall contact. The velocity.x set here is overwritten further down this
                // frame, so the lasting effect is the sign of the scale.
                if (controller2D.collisions.left == true || controller2D.collisions.right == true)
                {
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                    velocity.x = transform.localScale.x * walkingSpeed;
                }

                if(controller2D.collisions.above == true || controller2D.collisions.below == true)
                {
                    velocity.y = 0;
                }

                if(controller2D.turnAround == true)
                {
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                    velocity.x = transform.localScale.x * walkingSpeed;
                }

                // While attacking, the enemy moves in the direction it faces at five times its
                // walking speed.
                if (didAttack == true)
                {
                    velocity.x = transform.localScale.x * (-walkingSpeed * 5);
                }
                else
                {
                    velocity.x = transform.localScale.x * -walkingSpeed;
                    if (ReadyToAttack == true)
                    {
                        // velocity is passed by ref, but HorizontalRays only reads it to choose
                        // the ray's direction and length.
                        HorizontalRays(ref velocity);
                    }
                }

                

                velocity.y += gravity * delta;
                controller2D.Move(velocity * delta, false);

            }
        }
       
    }
}
