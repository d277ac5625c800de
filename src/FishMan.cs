/*
 * Drives a pooled fish enemy that leaps toward the player's height, lands, walks and fires pooled
 * projectiles, then hops away and deactivates itself. OnEnable faces the player, sets the jump
 * speed and starts a six-second despawn timer, and Update adds gravity each frame and moves
 * through Controller2D. Floor collisions stay off while rising and switch on once the fish falls,
 * unless it is despawning. Attack, SmallJump and OnDisable share flags such as ReadyToAttack,
 * didAttack, activateCollisions and deSpawn, and OnDisable resets them so a reused instance starts
 * clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishMan : MonoBehaviour {
    private SpriteRenderer _spriteRenderer;
    private Controller2D controller2D;
    private EnemyHealthManager enemyHealthScript;
    private Animator anim;
    private Player _player;
    public GameObject Projectile;
    public bool isActive = true;
    private bool activateCollisions;
    private bool deSpawn;
    public float XaxisSpeed;
    public float walkingSpeed;
    public float timeToJumpApex = .5f;
    public float GravityForce = 3;
    private bool ReadyToAttack = true;
    private bool didAttack;
    private bool wasSeen;
    private float gravity;
    public Vector3 velocity;

    void Awake() {
        _player = FindObjectOfType<Player>();
        anim = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        controller2D = GetComponent<Controller2D>();
        // Registers the projectile pool, with the count 10, so Attack can later pull projectiles
        // through ReuseObject.
        PoolManager.instance.CreatePool(Projectile, 10);

        // With the default GravityForce 3 and timeToJumpApex 0.5, the gravity below is -(2*3)/0.25
        // = -24.
        walkingSpeed = XaxisSpeed;

        //calculate gravity to fit in a height
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
    }

    // Use this for initialization
    void Start() {

    }

    public void Damage() {
    }

    void FacePlayer() {
        if (_player.transform.position.x < transform.position.x) {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        }
        else {
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        }
    }
    /// <summary>
    /// One attack: wind-up, projectile after 0.2 s, idle 0.5 s later, then another 2 s before
    /// ReadyToAttack allows the next, 2.7 s in all; clearing ReadyToAttack at once stops Update
    /// starting a second copy.
    /// </summary>
    IEnumerator Attack() {
        didAttack = true;
        ReadyToAttack = false;
        FacePlayer();
        anim.SetInteger("State", 2);
        yield return new WaitForSeconds(.2f);
        PoolManager.instance.ReuseObject(Projectile, transform.position, transform.rotation, transform.localScale.x);
        yield return new WaitForSeconds(.5f);
        anim.SetInteger("State", 0);
        didAttack = false;
        yield return new WaitForSeconds(2f);
        ReadyToAttack = true;
    }

    IEnumerator TurnOnCollisons() {
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(1f);
        anim.SetInteger("State", 0);
    }

    IEnumerator DeActivate() {
        yield return new WaitForSeconds(.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Setting deSpawn after the hop keeps Update from re-enabling collisions, so the fish falls
    /// through the floor and out of view.
    /// </summary>
    IEnumerator DeSpawnFish() {
        yield return new WaitForSeconds(6f);
        SmallJump();
        deSpawn = true;
    }

    void SetActive(bool active) {
        isActive = active;
    }

    void OnBecameVisible() {
        wasSeen = true;
    }
    void OnEnable() {
        FacePlayer();        
        isActive = true;
        Jump();
        StartCoroutine(DeSpawnFish());

    }
    /// <summary>
    /// IgnoreFloor is left on so the next spawn's jump passes up through platforms.
    /// </summary>
    void OnDisable() {
        velocity = Vector2.zero;
        StopAllCoroutines();
        isActive = false;
        controller2D.IgnoreFloor = true;
        activateCollisions = false;
        deSpawn = false;
        ReadyToAttack = true;
    }

    void SmallJump() {
        controller2D.IgnoreFloor = true;
        activateCollisions = false;
        velocity.y = 15;
    }
    /// <summary>
    /// Upward speed is the height gap to the player plus half of |gravity| plus 2; with gravity -24
    /// and the player 4 units higher, 4 + 12 + 2 = 18.
    /// </summary>
    void Jump() {
        float playerPositionY = 0;

        playerPositionY = _player.transform.position.y;
        float velocityY = 0;

        velocityY = playerPositionY - transform.position.y + (Mathf.Abs(gravity) / 2);

        //add a little more so that he can do down aerial attack
        velocityY = velocityY + 2;
        velocity.y = velocityY;
    }

    void Update() {
        if (!PauseManager.instance.gameIsPaused && isActive) {

            float deltaTime = Time.deltaTime;

            // Collisions switch on only once the fish starts to fall, so it lands on the way down.
            if (velocity.y < 0 && activateCollisions == false && deSpawn == false) {
                activateCollisions = true;
                controller2D.IgnoreFloor = false;
            }

            if (activateCollisions) {
                //if hitting a wall
                if (controller2D.collisions.left || controller2D.collisions.right) {
                    //rotate
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                    velocity.x = -transform.localScale.x * walkingSpeed;
                }

                if (controller2D.turnAround == true && controller2D.collisions.below == true) {
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                    velocity.x = -transform.localScale.x * walkingSpeed;
                }

                if (controller2D.collisions.below) {
                    if (ReadyToAttack) {
                        StartCoroutine(Attack());
                    }
                    // Zeroing vertical speed on the ground keeps gravity from building up.
                    velocity.y = 0;
                }
                if (!didAttack) {
                    velocity.x = -transform.localScale.x * walkingSpeed;
                }
                else {
                    velocity.x = 0;
                }
            }



            velocity.y += gravity * deltaTime;

            controller2D.Move(velocity * deltaTime, false);

            //flag for self destruction if not active on screen
            if (!_spriteRenderer.isVisible && wasSeen && deSpawn) {
                // Deactivates only after the despawn hop, once the fish had been on screen and has
                // left it; wasSeen is cleared here because OnDisable does not reset it.
                wasSeen = false;
                gameObject.SetActive(false);
            }
        }
    }

}
