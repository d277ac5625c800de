/*
 * Spinning lava ball that falls under gravity in world space, plays LavaFx each time it is
 * enabled, and disables itself once it has been off screen for 0.5 s. Rotation direction follows
 * the sign of its x scale, at 180 degrees per second.
 */
using System.Collections;
using UnityEngine;

public class BossLavaBall : MonoBehaviour {
    public AudioClip LavaFx;
    private SpriteRenderer _spriteRenderer;
    private Vector3 velocity;

    public bool isActive = true;
    private float gravity;
    public float timeToJumpApex = 0.5f;
    public float GravityForce = 3f;

    void Start() {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // With the defaults, -(2 × 3) / 0.5² = -24; velocity is private and only ever reset to
        // zero here, so each activation starts at rest and falls straight down.
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
    }

    private void OnEnable() {
        isActive = true;
        BetterSoundManager.instance.PlaySoundFx(LavaFx);
    }

    private void OnDisable() {
        velocity = Vector2.zero;
        StopAllCoroutines();
        isActive = false;
    }

    IEnumerator DeactivateAfterHidden() {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }


    void Update() {
        if (isActive) {
            float deltaTime = Time.deltaTime;

            transform.Rotate(0, 0, transform.localScale.x * 180 * deltaTime);
            velocity.y += gravity * deltaTime;
            transform.Translate(velocity * deltaTime, Space.World);

            // Each hidden frame starts another countdown and any visible frame stops all of them,
            // so the ball disappears 0.5 s after it first left view, unless it reappears first.
            if (!_spriteRenderer.isVisible) {
                StartCoroutine(DeactivateAfterHidden());
            } else {
                StopAllCoroutines();
            }
        }
    }
}
