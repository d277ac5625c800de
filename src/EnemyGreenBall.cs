/*
 * Runs a pooled ball that, on the first unpaused frame after each enable, aims at the player's
 * current position and then flies straight that way at flySpeed. It plays shootFx when it comes
 * into view. It ends with the same impact sequence on touching the player, an attack, another
 * projectile or the level border. It also deactivates when it is off screen and more than 10 units
 * from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGreenBall : MonoBehaviour
{
    public AudioClip impactFx;
    public AudioClip shootFx;

    private Animator anim;
    private Player _player;
    private Vector2 velocity;
    private Vector2 direction;
    private bool chase;

    public bool isActive;
    public float flySpeed;

    // Use this for initialization
    void Start ()
    {
        anim = GetComponent<Animator>();
        _player = FindObjectOfType<Player>();
        MainGameManager.instance.AddProjectileToList(this.gameObject);
    }

    void OnEnable()
    {
        // Setting chase here makes every reuse of the pooled ball take a new aim instead of
        // keeping its previous direction.
        chase = true;
        isActive = true;
    }

    void OnDisable()
    {
        isActive = false;
    }

    //play sound
    void OnBecameVisible()
    {
        BetterSoundManager.instance.PlaySoundFx(shootFx);
    }

    void OnBecameInvisible()
    {
        float dis = Vector3.Distance(transform.position, _player.transform.position);
        if (dis > 10)
        {
            this.gameObject.SetActive(false);
        }
    }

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

            if (col.gameObject.tag == "LevelBoarder"  && isActive)
            {
                isActive = false;
                StartCoroutine(DisableObjectAfterDead());
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (!PauseManager.instance.gameIsPaused)
        {
            float deltaTime = Time.deltaTime;
            if (isActive)
            {
                if (chase)
                {
                    chase = false;
                    // Subtracting positions gives the vector from the ball to the player,
                    // converted to 2D. For an offset of (3, 4) the direction is (0.6, 0.8), and
                    // with flySpeed 5 the velocity becomes (3, 4). flySpeed has no default, so
                    // unless it is set in the inspector the velocity is zero.
                    Vector2 tempDir = _player.transform.position - transform.position;
                    direction = tempDir.normalized;
                    // The aimed direction alone sets the velocity, whatever the ball's x scale.
                    velocity = direction * flySpeed;
                }

                transform.Translate(velocity * deltaTime);
            }
        }
    }
}
