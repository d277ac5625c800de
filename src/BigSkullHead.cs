/*
 * Floating skull enemy that fades in each time it is enabled, then turns to face the player on
 * every unpaused frame. Once the fade completes it steers toward a point 4 units above or below
 * the player at flySpeed. Disabling it hides it again, stops the fade and clears isActive, so a
 * re-enabled skull starts invisible and still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigSkullHead : MonoBehaviour {
    public AudioClip AppearFx;
	private Player _player;
	private Vector2 velocity;
	private Vector2 direction;
	private SpriteRenderer _spriteRenderer;
	private EnemyHealthManager _enemyHealthManager;
    /// <summary>
    /// Colour is written through this renderer's material instance, so the fade changes only this
    /// skull.
    /// </summary>
    private Material _material;
    private bool didAttack;
    private bool stopFlying;
    public bool isActive;
    public float flySpeed;

	private void Awake () {
		_player = FindObjectOfType<Player>();
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_enemyHealthManager = GetComponent<EnemyHealthManager>();
        _material = _spriteRenderer.material;
        // Starts fully transparent so the first enable fades in from nothing.
        _material.color = new Color(1,1,1,0);
	}

	private void Start () {
		
	}

    /// <summary>
    /// Alpha rises by 4 per second, reaching 1 after about 0.25 s; the sound and isActive wait for
    /// that, so the skull does not move while fading.
    /// </summary>
    IEnumerator FadeIn() {
        FacePlayer();
        float alpha = 0;
        while (alpha < 1) {
            alpha += 4 * Time.deltaTime;
            _material.color = new Color(1,1,1,alpha);
            yield return new WaitForEndOfFrame();
        }
        BetterSoundManager.instance.PlaySoundFx(AppearFx);
        isActive = true;
    }

    private void OnEnable() {
        StartCoroutine(FadeIn());
    }

    private void OnDisable() {
        // The material colour is what the fade drives; re-enabling restarts the fade from alpha 0
        // set here.
        _material.color = new Color(_material.color.r, _material.color.g, _material.color.b, 0f);
        isActive = false;
        StopAllCoroutines();
        didAttack = false;
        stopFlying = true;
    }

    /// <summary>
    /// flipX is set when the player is level with or right of the skull, so the unflipped sprite
    /// faces left.
    /// </summary>
    void FacePlayer() { 
		if (_player.transform.position.x < transform.position.x) {
			_spriteRenderer.flipX = false;
		} else {
			_spriteRenderer.flipX = true;
		}
	}

    /// <summary>
    /// Sets velocity and the attack flags for 0.4 s; Update recomputes velocity from the player's
    /// position on every active frame.
    /// </summary>
    IEnumerator Shoot() {
        stopFlying = false;
        didAttack = true;
        Vector2 normalizeDirection = Vector2.zero;
        Vector3 newPos = new Vector3(_player.transform.position.x, _player.transform.position.y, 0);

        if (_player.transform.position.y < transform.position.y) {
            newPos = new Vector3(_player.transform.position.x, _player.transform.position.y - 4, 0);
            normalizeDirection = newPos - transform.position;
        } else {
            newPos = new Vector3(_player.transform.position.x, _player.transform.position.y + 4, 0);
            normalizeDirection = newPos - transform.position;
        }

		direction = normalizeDirection.normalized;
		// The skull faces by flipX, so its x scale takes no part in the velocity.
		velocity = direction * flySpeed;

        yield return new WaitForSeconds(0.4f);
        stopFlying = true;
        didAttack = false;
    }

    void Update() {
        // Paused frames skip both steering and movement.
        if (!PauseManager.instance.gameIsPaused) {
            if (isActive) {
                FacePlayer();
                Vector2 normalizeDirection = Vector2.zero;
                Vector3 newPos = new Vector3(_player.transform.position.x, _player.transform.position.y, 0);

                // Aims past the player: e.g. skull at y 5 and player at y 0 gives a target at y
                // -4, so the skull keeps moving through rather than settling on the player.
                if (_player.transform.position.y < transform.position.y) {
                    newPos = new Vector3(_player.transform.position.x, _player.transform.position.y - 4, 0);
                    normalizeDirection = newPos - transform.position;
                } else {
                    newPos = new Vector3(_player.transform.position.x, _player.transform.position.y + 4, 0);
                    normalizeDirection = newPos - transform.position;
                }

                direction = normalizeDirection.normalized;
                velocity = direction * flySpeed;

                // Translate without a Space argument moves in the skull's local space.
                transform.Translate(velocity * Time.deltaTime);
            }
        }

    }
}
