/*
 * Flying enemy that moves horizontally in the direction given by the sign of its x scale. Once the
 * player is within FireDistance on the x axis it drops one pooled projectile after a short delay.
 * It disables itself after it has been on screen, is off screen again and is more than 12 units
 * from the player horizontally. OnDisable resets its flags so a reused instance behaves like a new
 * one.
 */
using System.Collections;
using UnityEngine;

public class BirdBomb : MonoBehaviour {
    public GameObject Projectile;
    public float FlySpeed = 1f;
    public float FireDistance = 1f;
    public AudioClip impactFx;

    private Animator anim;
	private Player _player;
	private SpriteRenderer _spriteRenderer;
    private bool isActive;
    private bool didFire;
    private bool wasSeen;

    private Vector2 velocity = new Vector2(0f, 0f);

	private void Start () {
		_player = FindObjectOfType<Player>();
		_spriteRenderer = GetComponent<SpriteRenderer>();
        // Creates a pool of four projectiles up front; DelayBombDrop reuses objects from it.
        PoolManager.instance.CreatePool(Projectile, 4);
	}

    private void OnEnable() {
        isActive = true;
    }

    private void SetActive(bool active) {
        isActive = active;
    }

    /// <summary>
    /// Clearing didFire and wasSeen lets a reused bird fire again, and it must come on screen once
    /// more before it can despawn.
    /// </summary>
    private void OnDisable() {
        wasSeen = false;
        isActive = false;
        didFire = false;
    }

    private void OnBecameVisible() {
        wasSeen = true;
    }

   
    /// <summary>
    /// The drop uses the bird's position and scale at the end of the 0.3 s delay, not at the moment
    /// it was triggered.
    /// </summary>
    private IEnumerator DelayBombDrop() {
        yield return new WaitForSeconds(0.3f);
        PoolManager.instance.ReuseObject(Projectile, transform.position, transform.rotation, transform.localScale.x);
    }

	private void Update () {
        float deltaTime = Time.deltaTime;

        // Only x positions are compared, so height difference never affects firing or despawning.
        float distanceToPlayer = Vector3.Distance(new Vector3(transform.position.x, 0, 0), new Vector3(_player.transform.position.x, 0, 0));
        // wasSeen keeps a bird that has not yet entered the view from despawning immediately.
        if (!_spriteRenderer.isVisible && wasSeen && distanceToPlayer > 12f) {
            gameObject.SetActive(false);
        }

        if (isActive) {
            if (distanceToPlayer < FireDistance && !didFire) {
                didFire = true;
                StartCoroutine(DelayBombDrop());
            }

            // A positive x scale flies left and a negative one flies right, at FlySpeed units per
            // second.
            velocity.x = transform.localScale.x * -FlySpeed;

            transform.Translate(velocity * deltaTime);
        }
	}
}
