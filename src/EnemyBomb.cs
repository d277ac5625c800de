/*
 * Runs a thrown bomb that is registered with MainGameManager's projectile list. Enabling it
 * launches it upward, Update pulls it down with gravity and moves it through Controller2D, and
 * landing or touching a tagged collider starts a shared impact coroutine that plays the sound,
 * shows the impact animation and deactivates the object. OnDisable then resets the flags and
 * velocity so the next enable starts a fresh throw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBomb : MonoBehaviour
{
    private Animator anim;
    private Controller2D _controller2D;
    public AudioClip impactFx;

    private float gravity;
    public float GravityForce = 4f;
    public float timeToJumpApex = .4f;
    public float ThrowPower = 10f;
    public float moveSpeed = 4f;
    private Vector3 velocity;
    private float velocityXSmoothing;
    private bool isActive;
    private bool didBlowUp;
    private float Xscale;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        _controller2D = GetComponent<Controller2D>();

        // Gravity that makes a jump of height GravityForce peak after timeToJumpApex seconds; with
        // the defaults, -(2*4)/0.4² = -50 units per second squared. It is computed once here, so
        // later inspector changes to either value have no effect.
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);

        MainGameManager.instance.AddProjectileToList(this.gameObject);
    }

    void OnEnable()
    {
        anim.SetInteger("State", 0);
        isActive = true;
        // With the default ThrowPower of 10 and gravity of -50, the bomb rises for 0.2 s before it
        // starts falling.
        velocity.y = ThrowPower;
    }

    void OnDisable()
    {
        velocity = Vector2.zero;
        isActive = false;
        didBlowUp = false;
    }

    public void Damage(float dmg)
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Clearing isActive before starting the coroutine makes the first matching contact the
        // only one that counts; later overlaps during the impact do nothing.
        if (isActive)
        {
            if (col.gameObject.tag == "Player")
            {
                col.SendMessageUpwards("Damage", 20);
                if (isActive)
                {
                    isActive = false;
                    StartCoroutine(DisableObjectAfterDead());
                }
            }

            if (col.gameObject.tag == "AttackTrigger" && isActive)
            {
                isActive = false;
                StartCoroutine(DisableObjectAfterDead());
            }

            if (col.gameObject.tag == "Projectiles" && isActive)
            {
                isActive = false;
                StartCoroutine(DisableObjectAfterDead());
            }

            if (col.gameObject.tag == "LevelBoarder" && isActive)
            {
                isActive = false;
                StartCoroutine(DisableObjectAfterDead());
            }
        }
    }

    IEnumerator DisableObjectAfterDead()
    {
        BetterSoundManager.instance.PlaySoundFx(impactFx);
        anim.SetInteger("State", 1); //Impact State
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("State", 0);
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        if (isActive)
        {
            velocity.y += gravity * Time.deltaTime;
            if (_controller2D.collisions.below && velocity.y < 0f)
            {
                velocity = Vector2.zero;
                
                // isActive is cleared on landing, so a touch during the impact neither hurts again
                // nor restarts it; didBlowUp keeps the coroutine from restarting.
                if (!didBlowUp)
                {
                    didBlowUp = true;
                    isActive = false;
                    StartCoroutine(DisableObjectAfterDead());
                }
            }

            //do last
            _controller2D.Move(velocity * Time.deltaTime, false);
        }
    }
}
