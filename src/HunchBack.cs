/*
 * Hopping enemy driven through Controller2D. Once its sprite has stayed visible for over half a
 * second, it turns toward the player on each landing and jumps, walking at walkingSpeed scaled by
 * its x scale under gravity derived from GravityForce and timeToJumpApex. The triggered flag and
 * fire_start_time time that visible stretch, and going off screen resets them. A hurt frame
 * replaces velocity with a knockback, and OnDisable clears the flags and timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HunchBack : MonoBehaviour {

    SpriteRenderer _spriteRenderer;

    Controller2D controller2D;
    EnemyHealthManager enemyHealthScript;
    Animator anim;
    Player _player;

    public float XaxisSpeed;
    public float walkingSpeed;

    public float timeToJumpApex = 0.5f;
    public float GravityForce = 3f;
    /// <summary>
    /// Set in Awake as -(2 × GravityForce) / timeToJumpApex²; the defaults 3 and 0.5 give -24
    /// units/s².
    /// </summary>
    float gravity;
    public Vector3 velocity;

    public bool isActive = true;
    bool didJump;
    bool triggered;
    bool canAttack;
    bool firstJump;

    float fire_start_time;

    void Awake() {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _player = FindObjectOfType<Player>();
        enemyHealthScript = GetComponent<EnemyHealthManager>();
        anim = GetComponent<Animator>();
        controller2D = GetComponent<Controller2D>();

        walkingSpeed = XaxisSpeed;
        //this is used to calculate gravity
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
    }

    void Start() {

    }
    void OnEnable() {
        isActive = true;

    }

    void SetActive(bool active) {
        isActive = active;
    }

    void OnDisable() {
        StopAllCoroutines();

        triggered = false;

        fire_start_time = 0f;

        canAttack = false;

        didJump = false;
        firstJump = false;
    }

    void FacePlayer() {
        if (_player.transform.position.x < transform.position.x) {
            // A scale of 2 when the player is to the left makes velocity.x = -2 × walkingSpeed, so
            // it heads left toward the player; -2 heads right.
            transform.localScale = new Vector3(2, transform.localScale.y, transform.localScale.z);
        }
        else {
            transform.localScale = new Vector3(-2, transform.localScale.y, transform.localScale.z);
        }
    }

    IEnumerator Jump() {
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(.1f);
        velocity.y = 12f;
        yield return new WaitForSeconds(.5f);
        didJump = false;
    }

    IEnumerator JumpCoolDown(float coolDown) {
        yield return new WaitForSeconds(coolDown);
        didJump = false;
    }

    void Update() {

        if (PauseManager.instance.gameIsPaused == false) {

            if (isActive) {

                float dist = Vector3.Distance(transform.position, _player.transform.position);

                float deltaTime = Time.deltaTime;



                if (controller2D.collisions.below) {
                    anim.SetInteger("State", 1);
                }

                if (velocity.y < 0) {
                    anim.SetInteger("State", 2);
                }

                if (_spriteRenderer.isVisible) {
                    // Time.time is stamped only on the first visible frame of a stretch and
                    // cleared whenever the sprite is not visible.
                    if (triggered == false) {
                        triggered = true;
                        fire_start_time = Time.time;
                    }
                }
                else {
                    triggered = false;
                    fire_start_time = 0;
                }

                if (canAttack == false) {

                    if (_spriteRenderer.isVisible) {
                        // Attack unlocks after more than 0.5 s of continuous visibility and stays
                        // unlocked until the object is disabled.
                        if ((Time.time - fire_start_time) > 0.5f) {
                            canAttack = true;
                        }
                    }
                }
                else {


                    if (controller2D.collisions.below && didJump == false) {
                        FacePlayer();
                        anim.SetInteger("State", 1);

                        // The first hop after unlocking launches at 12 and later hops at 10;
                        // didJump and its 0.5 s timer stop a new hop from firing on the frames
                        // right after takeoff.
                        if (firstJump == false) {
                            firstJump = true;
                            velocity.y = 12f;
                        }
                        else {
                            velocity.y = 10f;
                        }

                        didJump = true;
                        StartCoroutine(JumpCoolDown(0.5f));
                    }

                    if (controller2D.collisions.right || controller2D.collisions.left) {
                        FacePlayer();
                        anim.SetInteger("State", 1);
                        // Touching a wall sets an upward speed of 14 on every frame of contact and
                        // starts another 0.5 s timer each time.
                        velocity.y = 14f;

                        StartCoroutine(JumpCoolDown(0.5f));
                    }

                    velocity.x = -(transform.localScale.x * walkingSpeed);

                    if (enemyHealthScript.isHurt) {

                        // Knockback: with a positive walkingSpeed, a player on the left gives +4 ×
                        // walkingSpeed on x, otherwise the negative, with 14 upward; e.g.
                        // walkingSpeed 2 gives 8.
                        velocity = Vector2.zero;

                        if (_player.transform.position.x < transform.position.x) {
                            velocity.x = walkingSpeed * 4;
                            velocity.y = 14;

                        }
                        else if (_player.transform.position.x > transform.position.x) {
                            velocity.x = -(walkingSpeed * 4);
                            velocity.y = 14;
                        }
                    }

                    if (controller2D.collisions.above) {
                        velocity.y = 0;
                    }


                    // Gravity is applied after all overrides, so even a jump frame loses gravity ×
                    // deltaTime, e.g. 24 × 0.02 = 0.48 from 12.
                    velocity.y += gravity * deltaTime;
                    controller2D.Move(velocity * deltaTime);
                }
            }
        }
    }
}
