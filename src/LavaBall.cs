/*
 * Spinning projectile that arcs under gravity derived from GravityForce and timeToJumpApex, moves
 * in world space along the sign of its x scale, and disables itself after half a second off
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LavaBall : MonoBehaviour {

    EnemyHealthManager enemyHealthScript;
    SpriteRenderer _spriteRenderer;

    public float XaxisSpeed;
    public float walkingSpeed;
    public float RotateSpeed;

    public float jumpHeight = 1f;
    public float timeToJumpApex = 0.5f;
    public float GravityForce = 3f;
    float gravity;
    public Vector3 velocity;

    public bool isActive = true;

    void Start() {
        _spriteRenderer = GetComponent<SpriteRenderer>();       
        walkingSpeed = XaxisSpeed;

        //this is used to calculate gravity
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
    }

    void OnEnable() {
        // Each enable launches upward at jumpHeight; OnDisable zeroes velocity so the next launch
        // starts clean.
        isActive = true;
        //this is the velocity of the jump

        velocity.y = jumpHeight;
    }

    void OnDisable() {
        velocity = Vector2.zero;
        StopAllCoroutines();
        isActive = false;
    }


    IEnumerator DeactivateAfterHidden() {
        yield return new WaitForSeconds(.5f);
        gameObject.SetActive(false);
    }

    void Update() {

        if (PauseManager.instance.gameIsPaused == false) {

            float deltaTime = Time.deltaTime;



            if (isActive) {

                transform.Rotate(0, 0, transform.localScale.x * RotateSpeed * deltaTime);

               velocity.y += gravity * deltaTime;
               velocity.x = transform.localScale.x * walkingSpeed;
               transform.Translate(velocity * deltaTime, Space.World);

                // Each unseen frame starts another 0.5 s timer and any visible frame cancels them
                // all, so it disables only after 0.5 s spent continuously hidden.
                if (_spriteRenderer.isVisible == false) {
                    StartCoroutine(DeactivateAfterHidden());
                }
                else {
                    StopAllCoroutines();
                }

             
            }
        }
    }
}
