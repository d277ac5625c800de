/*
 * Moves a thrown bone in a gravity arc and retires it on a hit or when off screen. OnEnable
 * launches it upward and restarts its spin, and Update moves it by its velocity while isActive
 * holds. A hit on the player, an attack trigger or a projectile clears isActive once and runs
 * DisableObjectAfterDead, which plays a sound and the hit animation, then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class EnemyBone : MonoBehaviour
{
    Animator anim;
    Rotation _rotation;
   
    SpriteRenderer _spriteRenderer; 
    public float GravityForce = 4;    
    public float timeToJumpApex = .4f;
    public float ThrowPower = 10f;
    public float moveSpeed = 4;    
 
    public AudioClip impactFx;
    
    float gravity;      

    Vector3 velocity;
    float velocityXSmoothing;

    bool isActive;

    float Xscale;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        _rotation = GetComponentInChildren<Rotation>();
        // gravity = -(2 * GravityForce) / timeToJumpApex², so the defaults give -(2 * 4) / 0.16 =
        // -50. It is computed only here, so later changes to either field have no effect.
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);

        MainGameManager.instance.AddProjectileToList(this.gameObject);
    }

    void OnEnable()
    {
       isActive = true;
        // Each reactivation restarts the arc with upward speed ThrowPower, because OnDisable
        // zeroed the velocity.
        velocity.y = ThrowPower;
        _rotation.enabled = true;
    }
    
    void OnDisable()
    {
        isActive = false;
        velocity = Vector2.zero;
    }
    
    IEnumerator DeactivateAfterHidden()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    public void Damage(float dmg)
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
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

            if (col.gameObject.tag == "AttackTrigger")
            {
                if (isActive)
                {
                    isActive = false;
                    StartCoroutine(DisableObjectAfterDead());
                }
            }

            if (col.gameObject.tag == "Projectiles")
            {
                if (isActive)
                {
                    isActive = false;
                    StartCoroutine(DisableObjectAfterDead());
                }
            }
        }
    }

    IEnumerator DisableObjectAfterDead()
    {        
        BetterSoundManager.instance.PlaySoundFx(impactFx);
        _rotation.enabled = false;
        anim.SetInteger("State", 1);
       
        velocity = Vector2.zero;
        yield return new WaitForSeconds(0.3f);
        anim.SetInteger("State", 0);
        gameObject.SetActive(false);
    }

    void Update()
    {
        if(isActive)
        {
            if (_spriteRenderer.isVisible == false)
            {
                // While the bone is off screen, a new half-second deactivation coroutine starts
                // every frame. Once it is visible again, StopAllCoroutines cancels them all, along
                // with any other coroutine on this component.
                StartCoroutine(DeactivateAfterHidden());
            }
            else
            {
                StopAllCoroutines();
            }
            // Horizontal motion is opposite to the sign of the x scale, so a scale of 1 with
            // moveSpeed 4 gives -4.
            velocity.x = -gameObject.transform.localScale.x * moveSpeed;
            velocity.y += gravity * Time.deltaTime;

            transform.Translate(velocity * Time.deltaTime);
        }
    }
}
