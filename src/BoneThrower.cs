/*
 * Ground enemy that walks along its facing, turns around on wall hits or when Controller2D asks,
 * and falls under gravity through Controller2D.Move. Once the player is within FireDistance,
 * FireProjectile halts it, plays the throw animation and sound, and spawns a pooled projectile.
 * Walking resumes after 0.6 s, and another throw is allowed only after a further DelayTime. Paused
 * frames and inactive frames skip all movement.
 */
using System.Collections;
using UnityEngine;

public class BoneThrower : MonoBehaviour {
    public AudioClip AxeFX;
	public GameObject Projectile;
	public bool WasSpawned;
	public float FireDistance;

	private Controller2D controller2D;
	private EnemyHealthManager enemyHealthScript;
	private Animator anim;
	private Player _player;
	public float XaxisSpeed;
	public float walkingSpeed;
	public float DelayTime = 1f;

	public Vector3 velocity;
	private bool didFireProjectile;

    public float timeToJumpApex = 0.5f;
    public float GravityForce = 3f;
    private float gravity;
    public bool isActive = true;

	private void Awake () {
		_player = FindObjectOfType<Player>();
        PoolManager.instance.CreatePool(Projectile, 10);
		anim = GetComponent<Animator>();
		controller2D = GetComponent<Controller2D>();
		// Stores the inspector speed as the live walking speed used by Update.
		walkingSpeed = XaxisSpeed;
        // Gravity that reaches the apex in timeToJumpApex; with the defaults, -(2 × 3) / 0.5² =
        // -24 units per second squared.
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
	}

	private void Start () {
		
	}

	/// <summary>
	/// isActive false stops Update entirely, so the thrower neither moves nor falls during the 0.6
	/// s throw; didFireProjectile stays true for the later delay, giving a cooldown of 0.6 + delay
	/// seconds.
	/// </summary>
	IEnumerator FireProjectile(float delay) {
		didFireProjectile = true;
        isActive = false;
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(0.2f);
        BetterSoundManager.instance.PlaySoundFx(AxeFX);
        PoolManager.instance.ReuseObject(Projectile, transform.position, transform.rotation, transform.localScale.x);
        yield return new WaitForSeconds(0.4f); 

        isActive = true;
        anim.SetInteger("State", 0);

        yield return new WaitForSeconds(delay);
		didFireProjectile = false;
	}

    void SetActive(bool active) {
        isActive = active;
    }
	/// <summary>
	/// Clearing the flag and velocity lets a reused instance fire at once and start without
	/// leftover fall speed.
	/// </summary>
	private void OnDisable() {
		didFireProjectile = false;
		velocity = Vector2.zero;
	}

    private void OnEnable() {

    }


    private void Update () {
        if (!PauseManager.instance.gameIsPaused) {
            if (isActive) {
                float distanceToPlayer = Vector3.Distance(transform.position, _player.transform.position);

                float deltaTime = Time.deltaTime;

                if (controller2D.collisions.left || controller2D.collisions.right) {
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                    // This velocity is overwritten below in the same frame, so only the
                    // scale flip has effect.
                    velocity.x = transform.localScale.x * (-walkingSpeed * 2);
                }

                // Zeroing y on floor or ceiling contact keeps gravity from building up while the
                // thrower stands still.
                if (controller2D.collisions.above || controller2D.collisions.below) {
                    velocity.y = 0;
                }

                // A turn requested by Controller2D flips the scale the same way as a wall hit; if
                // both checks fire in one frame, the two flips cancel out.
                if (controller2D.turnAround) {
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                    velocity.x = transform.localScale.x * (-walkingSpeed * 2);
                }

                // The sign of the x scale sets the walking direction: a positive scale walks left.
                velocity.x = transform.localScale.x * -walkingSpeed;

                // Uses full 2D distance, so a player directly above or below within FireDistance
                // also triggers a throw.
                if (distanceToPlayer < FireDistance && !didFireProjectile) {
                    didFireProjectile = true;
                    StartCoroutine(FireProjectile(DelayTime));
                }

                velocity.y += gravity * deltaTime;
                controller2D.Move(velocity * deltaTime, false);
            }
        }
	}
}
