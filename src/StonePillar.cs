/*
 * A turret that fires pooled projectiles at the player once it has been on screen and the player
 * is within 10 units. Start builds a pool of 5 projectiles, then registers with MainGameManager
 * and deactivates. Enabling arms the turret, and each attack coroutine sets ReadyToAttack again
 * after FireDelay, so at most one attack runs at a time. Disabling stops the cycle and forgets
 * that the turret was seen.
 */
using UnityEngine;
using System.Collections;

public class StonePillar : MonoBehaviour {

    private Animator anim;
    private Player _player;
    private SpriteRenderer _spriteRenderer;
    public bool isBomber;
    public bool SpitsSaw;
    public GameObject Projectile;
    public float FireDelay = 2f;
    bool ReadyToAttack;
    bool wasSeen;

    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        PoolManager.instance.CreatePool(Projectile, 5);
        _player = FindObjectOfType<Player>();
        if (SpitsSaw)
        {
            anim = GetComponent<Animator>();
            anim.SetInteger("State", 0);
            // The saw attack spends an extra 0.5 s in State 1, so FireDelay is trimmed to keep the
            // cycle length. With FireDelay 2, the cycle is 0.5 + 1.5 = 2 s.
            FireDelay = FireDelay - 0.5f;
        }
        MainGameManager.instance.AddPowerUpPlatformsToList(gameObject);
        gameObject.SetActive(false);

    }

    void OnBecameVisible()
    {
        wasSeen = true;
    }

    void OnEnable()
    {
        ReadyToAttack = true;
    }

    void OnDisable()
    {
        StopAllCoroutines();
        ReadyToAttack = false;
        wasSeen = false;
    }

    IEnumerator SawAttack()
    {
        // The projectile is placed 0.3 below the centre and is passed the negated x scale, which
        // is the pillar's facing sign.
        PoolManager.instance.ReuseObject(Projectile, new Vector3(transform.position.x, transform.position.y - 0.3f, 0), Quaternion.identity, -transform.localScale.x);
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(0.5f);
        anim.SetInteger("State", 2);
        yield return new WaitForSeconds(FireDelay);
        anim.SetInteger("State", 0);
        ReadyToAttack = true;
    }

    IEnumerator FireAttack()
    {
        PoolManager.instance.ReuseObject(Projectile, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, -transform.localScale.x);
        yield return new WaitForSeconds(FireDelay);
        ReadyToAttack = true;
    }

    void Update()
    {
        if (!PauseManager.instance.gameIsPaused)
            if (wasSeen)
            {
                if (isBomber)
                {
                    if (ReadyToAttack)
                    {
                        ReadyToAttack = false;
                    }
                }
                else {
                    // The distance is measured in 3D, so any z gap between the pillar and the
                    // player counts too.
                    float targetDistance = Vector3.Distance(transform.position, _player.transform.position);
                    if (SpitsSaw)
                    {
                        if (targetDistance < 10)
                        {
                            if (ReadyToAttack)
                            {
                                ReadyToAttack = false;
                                StartCoroutine(SawAttack());


                            }
                        }
                    }
                    else if (targetDistance < 10)
                    {
                        if (ReadyToAttack)
                        {
                            ReadyToAttack = false;
                            StartCoroutine(FireAttack());
                        }
                    }
                }
            }
    }
}
