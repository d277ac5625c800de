/*
 * Moves a pooled fireball in a straight horizontal line and plays its sound when it comes into
 * view. On hitting the player, an attack, another projectile or the level border, it plays the
 * impact animation and then deactivates itself. Leaving the camera deactivates it only when it is
 * more than 10 units from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFireBall : MonoBehaviour
{
    public AudioClip impactFx;

    private Animator anim;
    public float speed = 1;
    private Vector2 velocity = new Vector2(0, 0);
    private Player _player;
    private bool isActive;

    // Use this for initialization
    void Start()
    {
        _player = FindObjectOfType<Player>();
        anim = GetComponent<Animator>(); 
        MainGameManager.instance.AddProjectileToList(this.gameObject);
    }

    void OnEnable()
    {
        isActive = true;
    }

    void OnDisable()
    {
        isActive = false;
    }

    //play sound
    void OnBecameVisible()
    {
        BetterSoundManager.instance.PlaySoundFx(impactFx);
    }

    void OnBecameInvisible()
    {
        float dis = Vector3.Distance(transform.position, _player.transform.position);
        if (dis > 10)
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Movement stops because isActive is cleared before this starts, and Update only translates
    /// while it is set. After 0.3 s the animator is reset to state 0, so a reused fireball does not
    /// reappear in its impact state.
    /// </summary>
    IEnumerator DisableObjectAfterDead()
    {
        BetterSoundManager.instance.PlaySoundFx(impactFx);
        anim.SetInteger("State", 1);
        velocity = Vector2.zero;
        yield return new WaitForSeconds(0.3f);
        anim.SetInteger("State", 0);
        this.gameObject.SetActive(false);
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

    void Update()
    {
        if (!PauseManager.instance.gameIsPaused)
        {
            float deltaTime = Time.deltaTime;
            if (isActive)
            {
                // Direction comes from the x scale: a scale of 1 with speed 1 moves one unit per
                // second to the left, and a scale of -1 moves right. The pause check above freezes
                // it in place.
                velocity.x = -transform.localScale.x * speed;
                transform.Translate(velocity * deltaTime);
            }
        }
    }

}
