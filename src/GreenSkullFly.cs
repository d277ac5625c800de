/*
 * Flying enemy that, after 0.65 seconds on screen and with the player within 15 units, faces the
 * player and flies along an aimed heading re-taken at most every half second, bobbing on a sine
 * wave. Timer coroutines set wasSeen and clear didAttack and tookDamage after fixed delays. A hurt
 * frame swaps the motion for a knockback lasting about 0.2 seconds. OnDisable clears every flag
 * and timer so a re-enabled instance starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreenSkullFly : MonoBehaviour {

    private Controller2D _controller2D;

    public float flySpeed = 5f;

    private Animator anim;
    private EnemyHealthManager _enemyHealthManager;
    private SpriteRenderer _spriteRenderer;
    private Player _player;

    Vector2 velocity;
    Vector2 direction;

    bool wasSeen;
    bool tookDamage;
    /// <summary>
    /// Within this class only SetActive sets this true; OnEnable leaves it unchanged, so a
    /// re-enabled skull stays idle until SetActive(true) is called.
    /// </summary>
    public bool isActive;
    bool didAttack;

    //Used for wave
    Vector3 axis;
    /// <summary>
    /// Wave accumulator pushed along -transform.right each frame; only its y part reaches velocity
    /// because x is overwritten afterwards.
    /// </summary>
    Vector3 pos;
    public float frequency = 20f;
    public float magnitude = 0.5f;
    float elapsedTime;

    void Awake() {
        _player = FindObjectOfType<Player>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _enemyHealthManager = GetComponent<EnemyHealthManager>();
        _controller2D = GetComponent<Controller2D>();
        anim = GetComponent<Animator>();
        axis = transform.up;
    }

    void OnEnable() {
        velocity = Vector2.zero;
    }

    void SetActive(bool active) {
        isActive = active;
    }

    void OnDisable() {
        isActive = false;
        didAttack = false;
        tookDamage = false;
        wasSeen = false;
        elapsedTime = 0f;
        velocity = Vector2.zero;
        direction = Vector2.zero;
        pos = Vector2.zero;
        StopAllCoroutines();
    }

    void OnBecameVisible() {
        StartCoroutine(WasSeenCoolDown());
    }

    void FacePlayer() {
        if (_player.transform.position.x < transform.position.x) {
            _spriteRenderer.flipX = false;
        }
        else {
            _spriteRenderer.flipX = true;
        }
    }

    IEnumerator WasSeenCoolDown() {
        yield return new WaitForSeconds(.65f);
        wasSeen = true;
    }

    IEnumerator AttackCoolDown() {
        yield return new WaitForSeconds(.5f);
        didAttack = false;
    }

    IEnumerator DamageCoolDown() {
        yield return new WaitForSeconds(.2f);
        tookDamage = false;
    }

    void Update() {

        if (PauseManager.instance.gameIsPaused == false) {


            float deltaTime = Time.deltaTime;


            if (isActive) {

                // While isHurt holds, each frame starts another 0.2 s timer; the first to finish
                // clears tookDamage, and a still-hurt frame sets it again.
                if (_enemyHealthManager.isHurt) {
                    tookDamage = true;
                    StartCoroutine(DamageCoolDown());
                }

                float dist = Vector3.Distance(transform.position, _player.transform.position);

                if (dist < 15f) {
                    if (wasSeen) {
                       
                        FacePlayer();

                        Vector2 dir = Vector2.zero;

                        // The aim is sampled once per 0.5 s window, so between samples the skull
                        // keeps its old heading even if the player moves.
                        if (didAttack == false) {
                            didAttack = true;
                            StartCoroutine(AttackCoolDown());


                            Vector3 playerPos = new Vector3(_player.transform.position.x, _player.transform.position.y, 0);
                            dir = (playerPos - transform.position);

                            direction = dir.normalized;
                        }

                        //Allows it to move like a wave
                        elapsedTime += .0150f * deltaTime / 0.018f;
 
                        pos -= transform.right * deltaTime * (transform.localScale.x * flySpeed);
                        // The phase grows 0.015 per 0.018 s of time (a 0.036 s frame adds 0.03),
                        // and its sine, scaled by magnitude, bobs along the up axis captured in
                        // Awake.
                        velocity = pos + axis * Mathf.Sin(elapsedTime * frequency) * magnitude;
                        velocity.y += direction.y * (flySpeed / 2f);
                        // With flySpeed 5 and a straight-down aim (0,-1), y gains -2.5 on top of
                        // the bob and x becomes 0.
                        velocity.x = direction.x * flySpeed;

                        // Knockback replaces all motion: y grows with the running phase, and x, at
                        // twice flySpeed times localScale.x, points away from the player when the
                        // scale is positive.
                        if (tookDamage) {
                            velocity = Vector2.zero;

                            velocity.y = elapsedTime * 2;

                            if (_player.transform.position.x < transform.position.x) {
                                velocity.x = transform.localScale.x * (flySpeed * 2);
                            }
                            else {
                                velocity.x = -transform.localScale.x * (flySpeed * 2);
                            }
                        }

                        if (_controller2D.collisions.left || _controller2D.collisions.right) {
                            velocity = Vector2.zero;
                        }

                        transform.Translate(velocity * deltaTime);
                    }
                }
            }
        }
    }
}
