/*
 * Drives an enemy that rises when enabled, walks under gravity through Controller2D, and sinks and
 * disables itself at walls or turn points. OnEnable starts a 0.5 s rise during which it does not
 * move. After that, each unpaused Update clears blocked velocity, decides whether to turn or sink,
 * sets x speed from facing and moves. The Animator State is 1 while rising, 0 while walking, 2
 * while sinking and 4 once disabled.
 */
using UnityEngine;
using System.Collections;

public class Zombie : MonoBehaviour {
    private Player _player;
    private EnemyHealthManager _enemyHealthManager;
    private Controller2D controller2D;
    private EnemyHealthManager enemyHealthScript;
    private Animator anim;
   
    public bool WasSpawned;
    private bool didRise;

    public float XaxisSpeed;
    public float walkingSpeed;
    private float gravity;
    public Vector3 velocity = new Vector3();
    
    public bool isActive = true;
    public float timeToJumpApex = .5f;
    public float GravityForce = 3;

    void Awake()
    {
        _player = GameObject.FindObjectOfType<Player>();
        anim = GetComponent<Animator>();
        _enemyHealthManager = GetComponent<EnemyHealthManager>();
        controller2D = GetComponent<Controller2D>();

    }

    // Use this for initialization
    void Start()
    {
        walkingSpeed = XaxisSpeed;
        // With the defaults 3 and 0.5, gravity = -(2*3)/0.25 = -24.
        gravity = -(2 *GravityForce) / Mathf.Pow(timeToJumpApex, 2);

    }

    void FacePlayer()
    {
        if (_player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);

        }
        else
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

        }
    }

    void SetActive(bool active)
    {
        isActive = active;
    }

    void OnEnable()
    {
        isActive = true;
        StartCoroutine(TimeActive());

    }

    void OnDisable()
    {
        // Clears every flag and stops coroutines, so the next OnEnable starts from a fresh rise.
        anim.SetInteger("State", 4);
        isActive = false;
        WasSpawned = false;
        didRise = false;
        velocity = Vector2.zero;
        StopAllCoroutines();
    }

    IEnumerator TimeActive()
    {
        // Movement is held off for the 0.5 s rise. Setting didRise lets later wall or turn
        // contacts make it sink.
        isActive = false;
        didRise = true;
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(.5f);
        isActive = true;
        anim.SetInteger("State", 0);
    }

    IEnumerator DeactivateAfterSink()
    {
        anim.SetInteger("State", 2);
        yield return new WaitForSeconds(.5f);

        // Disabling runs OnDisable, which resets the state.
        gameObject.SetActive(false);
    }

  

    // Update is called once per frame
    void Update () {
        if (!PauseManager.instance.gameIsPaused && isActive == true)
        {
            float deltaTime = Time.deltaTime;

            // A side hit makes a risen zombie that was not spawned sink. Other zombies turn by
            // negating x scale, which also forces the y and z scales to 1.
            if (controller2D.collisions.left || controller2D.collisions.right)
            {
                velocity.x = 0;

                if (didRise == true && WasSpawned == false)
                {
                    didRise = false;
                    StartCoroutine(DeactivateAfterSink());
                }
                else
                {

                    transform.localScale = new Vector3(-transform.localScale.x * 1, 1, 1);
                }
            }
            if (controller2D.collisions.above || controller2D.collisions.below)
            {
                velocity.y = 0;

            }

            // A turn point reported by the controller also sinks a risen zombie that was not
            // spawned. Spawned zombies ignore it.
            if (controller2D.turnAround && WasSpawned == false)
            {
                velocity.x = 0;

                if (didRise == true)
                {
                    didRise = false;
                    StartCoroutine(DeactivateAfterSink());
                }
            }

            // This overwrites the x zeroing above, so x always follows facing. For example, scale
            // x 1 with walkingSpeed 2 gives -2, moving left.
            velocity.x = (transform.localScale.x * -walkingSpeed);

            // Once sinking starts, didRise is false, so the zombie holds still on both axes until
            // it is disabled.
            if (didRise == false)
            {
                velocity = Vector2.zero;
            }


            // Gravity builds up in velocity.y and is cleared on floor or ceiling contact. Move
            // receives this frame's displacement.
            velocity.y += gravity * deltaTime;
            controller2D.Move(velocity * deltaTime, false);
        }
    }
}
