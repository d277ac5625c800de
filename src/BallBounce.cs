/*
 * Drives a bouncing projectile that hops sideways, damages the player on contact and removes
 * itself after a timed countdown. Awake caches components and the placed position, and Start
 * computes gravity and registers the object in MainGameManager's projectile list. Each enabling
 * starts a three-second countdown, then a red and orange flicker, then a death animation, after
 * which the object disables itself. Disabling stops coroutines and resets velocity and position so
 * the object can be reused. isActive gates both movement and collision handling.
 */
using UnityEngine;
using System.Collections;

public class BallBounce : MonoBehaviour
{
    //State
    public bool isActive = false;

    //Components
    private SpriteRenderer _spriteRenderer;
    private Animator anim;
    private Controller2D _controller2D;

    //Starting Position
    private Vector3 StartingPosition;

    //Variables
    public float XaxisSpeed = 0f;
    public float walkingSpeed = 0f;
    public Vector3 velocity;
    private float gravity;
    public float timeToJumpApex = .5f;
    public float GravityForce = 3.0f;

    private void Awake()
    {
        // Captured once, so OnDisable can put the projectile back where it was placed for reuse.
        StartingPosition = transform.position;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        _controller2D = GetComponent<Controller2D>();
    }

    // Use this for initialization
    void Start()
    {
        walkingSpeed = XaxisSpeed;
        // Derives gravity from jump height and time to apex as -2h/t²; with the defaults,
        // -2×3/0.5² = -24.
        gravity = (-(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2));
        _spriteRenderer.material.SetFloat("_SelfIllumination", 0f);
        MainGameManager.instance.AddProjectileToList(this.gameObject);

    }

    void OnEnable()
    {
        if(_spriteRenderer != null)
        {
            _spriteRenderer.material.color = new Color(1, 1, 1, 100);
        }
        

        isActive = true;
        // Runs on every activation, so a reused projectile gets a full three seconds again.
        StartCoroutine(CountDownToDistruction());
    }

    void OnDisable()
    {
        // Stops the countdown, flicker and death coroutines, so none of them carry over into the
        // next activation.
        StopAllCoroutines();
        velocity = Vector2.zero;
        transform.position = StartingPosition;
        isActive = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(isActive == true)
        {
            if (col.gameObject.tag == "Player")
            {
                col.SendMessageUpwards("Damage", 10);
                
                if(isActive == true)
                {
                    //wait for death anim to finish playing
                    isActive = false;
                    StartCoroutine(DisableObjectAfterDead());
                }
            }
            // Player attacks and the level border also end the projectile; each isActive check
            // keeps a later trigger in the same activation from starting another death sequence.
            if (col.gameObject.tag == "AttackTrigger" && isActive == true)
            {
                isActive = false;
                StartCoroutine(DisableObjectAfterDead());
                
            }
            if (col.gameObject.tag == "LevelBoarder" && isActive == true)
            {
                isActive = false;
                StartCoroutine(DisableObjectAfterDead());

            }
        }
    }

    IEnumerator DisableObjectAfterDead()
    {
        // State 1 plays the death animation for 0.4 s, then State 0 resets the animator before the
        // object is disabled, which runs OnDisable's reset.
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("State", 0);
        this.gameObject.SetActive(false);
    }

    IEnumerator CountDownToDistruction()
    {
        yield return new WaitForSeconds(3);
        // The countdown only starts the flicker, and the flicker ends the projectile: 3 s, plus
        // 0.3 s of flicker, plus 0.4 s of death animation.
        StartCoroutine(WhiteFlicker());
    }

    protected virtual IEnumerator WhiteFlicker()
    {
        // Three cycles of red then orange at 0.05 s per colour, 0.3 s in total.
        for (int i = 0; i < 3; i++)
        {
            _spriteRenderer.material.color = new Color(1, 0, 0, 1);
            yield return new WaitForSeconds(.05f);
            _spriteRenderer.material.color = new Color(1, 165 / 255f, 0, 1);
            yield return new WaitForSeconds(.05f);
            _spriteRenderer.material.color = new Color(1, 0, 0, 1);
        }

        _spriteRenderer.material.color = new Color(1, 1, 1, 1f);
        StartCoroutine(DisableObjectAfterDead());

    }

    // Update is called once per frame
    void Update()
    {
        if (isActive == true)
        {
            float delta = Time.deltaTime;


            // Wall contact sets the facing. With velocity.x = scale.x × -walkingSpeed, a left wall
            // gives scale -1 and so positive x, carrying the projectile away from that wall.
            if (_controller2D.collisions.left == true)
            {
                transform.localScale = new Vector3(-1, 1, 0);
            }
            else if (_controller2D.collisions.right == true)
            {
                transform.localScale = new Vector3(1, 1, 0);
            }

            if (_controller2D.collisions.below == true)
            {
                // On landing, both axes are cleared and a fixed upward speed of 14 is set, so
                // every bounce has the same strength whatever the fall speed.
                velocity = Vector2.zero;

                velocity.y = 14;
            }
            if (_controller2D.collisions.above == true)
            {

                velocity.y = 0;
            }

            velocity.x = transform.localScale.x * -walkingSpeed;

            velocity.y += gravity * delta;
            // The frame's displacement is velocity scaled by delta, with gravity already added for
            // this frame.
            _controller2D.Move(velocity * delta, false);

        }
    }
}
