/*
 * An enemy that walks under gravity and stops to shoot a pooled projectile when the player comes
 * within FireDistance. Start caches components, creates a pool of 10 projectiles and derives
 * gravity. Update only runs while isActive: it turns at walls, sets the walking speed from the
 * facing, applies gravity and moves through Controller2D. FireProjectile clears isActive during
 * the wind-up so the archer stands still, and didFireProjectile blocks another shot until the
 * whole sequence ends. At zero health, Update stops the coroutines and clears isActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkullArcher : MonoBehaviour
{

    Controller2D controller2D;
    EnemyHealthManager enemyHealthScript;

    Animator anim;
    public Vector3 velocity;

    private float gravity;
    public float timeToJumpApex = .5f;
    public float GravityForce = 3f;

    Player _player;

    public AudioClip Bow;



    public float DelayTime = 1f;

    bool didFireProjectile;

    public bool isActive = true;

    public GameObject Projectile;


    public float FireDistance;

    public float XaxisSpeed;
    public float walkingSpeed;
    void Start()
    {
        enemyHealthScript = GetComponent<EnemyHealthManager>();
        _player = FindObjectOfType<Player>();
        PoolManager.instance.CreatePool(Projectile, 10);
        anim = GetComponent<Animator>();
        controller2D = GetComponent<Controller2D>();
        walkingSpeed = XaxisSpeed;

        // -(2 * GravityForce) / timeToJumpApex²; the defaults 3 and 0.5 give -24.
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);

    }

    /// <summary>
    /// localScale.x becomes -1 when the player is to the left and 1 otherwise, including when both
    /// are level.
    /// </summary>
    void FacePlayer()
    {
        if (_player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(-1,transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(1 , transform.localScale.y, transform.localScale.z);
        }
    }

    /// <summary>
    /// Sequence: state 1 for 0.3 s, state 2 for 0.5 s, fire if still alive, state 3 for delay
    /// seconds, then state 0. Walking resumes after 0.8 s, but the next shot waits for the full
    /// sequence.
    /// </summary>
    IEnumerator FireProjectile(float delay)
    {
        didFireProjectile = true;
        isActive = false;

        FacePlayer();
        anim.SetInteger("State", 1);

        yield return new WaitForSeconds(0.3f);

        anim.SetInteger("State", 2);

        yield return new WaitForSeconds(0.5f);

        if(enemyHealthScript.CurrentenemyHealth > 0)
        {
            BetterSoundManager.instance.PlaySoundFx(Bow);
            // The last argument is -localScale.x, so the shot's direction follows the facing set
            // by FacePlayer.
            PoolManager.instance.ReuseObject(Projectile, transform.position, transform.rotation, -transform.localScale.x);

        }

        isActive = true;

        anim.SetInteger("State", 3);

        yield return new WaitForSeconds(delay);

        anim.SetInteger("State", 0);

        didFireProjectile = false;
    }

    private void SetActive(bool active)
    {
        isActive = active;
    }

    void OnDisable()
    {
        velocity = Vector2.zero;
    }

    void OnEnable()
    {
        didFireProjectile = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!PauseManager.instance.gameIsPaused)
        {
            #region Variable States
            if (isActive)
            {
                // Measured in 3D, so a difference in z also counts toward FireDistance.
                float distance = Vector3.Distance(transform.position, _player.transform.position);

                float deltaTime = Time.deltaTime;

                if (controller2D.collisions.left || controller2D.collisions.right)
                {
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                    velocity.x = transform.localScale.x * (-walkingSpeed * 2);
                }

                // Vertical speed is zeroed on contact above or below so gravity does not build up
                // while grounded.
                if (controller2D.collisions.above || controller2D.collisions.below)
                {
                    velocity.y = 0;
                }


                if (controller2D.turnAround)
                {
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                    velocity.x = transform.localScale.x * (-walkingSpeed * 2);
                }


                // Walking speed is set fresh from the facing every frame; a scale of 1 gives
                // -walkingSpeed.
                velocity.x = transform.localScale.x * -walkingSpeed;

                #endregion 




                #region Variables Changes
                // Once isActive is false, the next Update skips everything, so the archer stops
                // moving.
                if (enemyHealthScript.CurrentenemyHealth <= 0)
                {

                    didFireProjectile = true;
                    StopAllCoroutines();
                    isActive = false;



                }

                // didFireProjectile is set before the coroutine starts so the next frame cannot
                // start a second one.
                if (distance < FireDistance && !didFireProjectile)
                {
                    didFireProjectile = true;


                    StartCoroutine(FireProjectile(DelayTime));

                }

                #endregion

                #region Gravity Script
                // Gravity accumulates as a rate, and Move receives velocity * deltaTime as this
                // frame's displacement.
                velocity.y += gravity * deltaTime;
                #endregion


                controller2D.Move(velocity * deltaTime, false);

            }
        }

    }
}
