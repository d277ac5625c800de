/*
 * A block that waits at its starting position, drops when rays below it hit something on
 * sightMask, shakes the camera on landing, then climbs back. Awake records the start and derives
 * gravity. Update casts the sensing rays and, while didAttack is set, lets gravity pull the block
 * down. Landing ends the fall and starts MoveUp, which sets ReadyToAttack only once the block is
 * back at the start, so one drop happens per return. OnDisable snaps the block back and resets its
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmashBlock : MonoBehaviour
{
    Controller2D controller2D;
    EnemyHealthManager enemyHealthScript;

    Animator anim;
    public Vector3 velocity;

    private float gravity;
    public float timeToJumpApex = .5f;
    public float GravityForce = 3f;

    Player _player;

    BoxCollider2D _boxCollider2D;

    public AudioClip SmashFx;

    public float DelayTime = 1f;

    Vector3 StartingPosition;

    /// <summary>
    /// While true, gravity accumulates on the block; otherwise vertical speed is held at 0.
    /// </summary>
    bool didAttack;

    public bool isActive = true;


    public LayerMask sightMask;

    /// <summary>
    /// False from the moment of detection until MoveUp brings the block back to StartingPosition.
    /// </summary>
    bool ReadyToAttack = true;
   

    public float FireDistance;

    public float XaxisSpeed;
    public float walkingSpeed;

    Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake _proCamera2DShake;
    SpriteRenderer _SpriteRenderer;

    private void Awake()
    {
        StartingPosition = transform.position; _player = FindObjectOfType<Player>();
        _proCamera2DShake = GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
        _SpriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        controller2D = GetComponent<Controller2D>();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        walkingSpeed = XaxisSpeed;

        // With the defaults 3 and 0.5 this is -24.
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
    }

    /// <summary>
    /// After 2 s didAttack is cleared even without a landing, and Update then zeroes the vertical
    /// speed wherever the block is.
    /// </summary>
    IEnumerator Attack()
    {
        didAttack = true;

        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(2f);

        didAttack = false;
    }


    private void SetActive(bool active)
    {
        isActive = active;
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
        transform.position = StartingPosition;
        velocity = Vector2.zero;
        didAttack = false;
        ReadyToAttack = true;
        anim.SetInteger("State", 0);
    }

    /// <summary>
    /// The shake and sound only happen when the sprite is on-screen.
    /// </summary>
    void ShakeTheScreen()
    {
        if (_SpriteRenderer.isVisible)
        {
            _proCamera2DShake.Shake(0);

            BetterSoundManager.instance.PlaySoundFx(SmashFx);
        }
    }


    /// <summary>
    /// After 0.4 s it moves toward the start at 3 units per second. MoveTowards lands exactly on
    /// the target, so the loop ends and ReadyToAttack is set.
    /// </summary>
    IEnumerator MoveUp(GameObject objectToMove)
    {
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("State", 0);
        while (objectToMove.transform.position != StartingPosition)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, StartingPosition, 3 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        if( objectToMove.transform.position == StartingPosition)
        {
            ReadyToAttack = true;
        }
    }

    /// <summary>
    /// Three 8-unit rays point down from the left edge at centre height, 1 unit apart (min.x, +1,
    /// +2). Any hit while ready stops running coroutines and starts one attack.
    /// </summary>
    void HorizontalRays()
    {
        // Cast some rays based on the x,y pos and the height/x that accourding to bounds

        float rayLenght = 8;

        for (int i = 0; i < 3; i++)
        {
            Vector2 rayOrigin = new Vector2(_boxCollider2D.bounds.min.x, _boxCollider2D.bounds.center.y);

            rayOrigin += Vector2.right * (i);

            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.down, rayLenght, sightMask);

            Debug.DrawRay(rayOrigin, Vector2.down * rayLenght, Color.yellow);

            if (hit)
            {
                if(ReadyToAttack)
                {
                    StopAllCoroutines();
                    ReadyToAttack = false;
                    StartCoroutine(Attack());
                }
         
            }

        }
    }



    // Update is called once per frame
    void Update()
    {


        if (!PauseManager.instance.gameIsPaused)
        {


            if (isActive)
            {
                #region Hit Detection
                HorizontalRays();
                #endregion


                float deltaTime = Time.deltaTime;


                #region Variables Changes
                if (didAttack)
                {
                    velocity.y += gravity * deltaTime;
                }
                else
                {
                    velocity.y = 0;
                }

                // Landing clears didAttack first so this block runs once per drop, then starts the
                // climb back.
                if (controller2D.collisions.below && didAttack)
                {
                    didAttack = false;
                    ShakeTheScreen();
                    anim.SetInteger("State", 2);
                    velocity.y = 0;

                    StartCoroutine(MoveUp(gameObject));
                }



                #endregion

                // Move receives a displacement, so velocity is scaled by deltaTime here.
                controller2D.Move(velocity * deltaTime, false);
            }
            }
    }
}
