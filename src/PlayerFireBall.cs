/*
 * Moves a player fireball sideways and retires it on impact or when it is far off screen. It
 * starts moving only once it is rendered visible, which also plays the launch sound. Hitting an
 * enemy deals 80 damage, and an enemy or a level border hit plays the impact animation before
 * deactivation.
 */
using System.Collections;
using UnityEngine;

public class PlayerFireBall : MonoBehaviour
{
    public AudioClip fireBallFx;

    Vector2 velocity;
    public float ThrowPower = 1;
    Player player;
    Animator anim;
    bool active;

    public float Xscale;
    public float CoolDown; 

    void Start()
    {
        player = FindObjectOfType<Player>();
        anim = GetComponent<Animator>();

        MainGameManager.instance.AddProjectileToList(this.gameObject);
    }

    void OnBecameInvisible()
    { 
        float dist = Vector3.Distance(transform.position, player.gameObject.transform.position);

        // The fireball is deactivated only when it is more than 20 units from the player, so a
        // nearer fireball that leaves view keeps flying.
        if (dist > 20)
        {
            transform.position = Vector3.zero;
            gameObject.SetActive(false);
        }
    }

    void OnBecameVisible()
    {
        active = true;
        BetterSoundManager.instance.PlaySoundFx(fireBallFx);
    }

    void OnDisable()
    {
        active = false;
        transform.position = Vector3.zero;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "enemy")
        {
            col.SendMessageUpwards("Damage", 80);
            StartCoroutine(DisableObjectAfterDead());
        }
        else if (col.gameObject.tag == "LevelBoarder")
        {
            StartCoroutine(DisableObjectAfterDead());
        }
    }

    IEnumerator DisableObjectAfterDead()
    {
        active = false;
        BetterSoundManager.instance.PlaySoundFx(fireBallFx);
        anim.SetInteger("State", 1);
        velocity = Vector2.zero;

        yield return new WaitForSeconds(0.3f);

        anim.SetInteger("State", 0);
        gameObject.SetActive(false);
    }

    void Update()
    {
        if(active)
        {
            // Direction follows the sign of the x scale, so a scale of -1 with ThrowPower 1 moves
            // left at 1 unit per second.
            velocity.x = gameObject.transform.localScale.x * ThrowPower;
            transform.Translate(velocity * Time.deltaTime);
        }

        
    }
}
