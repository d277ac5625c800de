/*
 * Fires pooled bone projectiles when the player is within range and waits out a cooldown between
 * shots. Start creates a pool of six bones, and FireBall takes one from the pool at this position
 * and passes the x scale as its facing. A coroutine then clears didShoot after CoolDownTime.
 */
using System.Collections;
using UnityEngine;

public class EnemyFire : MonoBehaviour
{    
    GameObject player;    
    Animator anim;
    public GameObject bone;

    bool didShoot;
    public float DistanceTillShoot;
    public float CoolDownTime = 1;

    void Start()
    {
        PoolManager.instance.CreatePool(bone, 6);      
        player = GameObject.FindGameObjectWithTag("Player");
        anim = gameObject.GetComponent<Animator>();

        MainGameManager.instance.AddEnemyToList(this.gameObject);
    }

    void OnEnable()
    {
        didShoot = false;             
    }

    void Update()
    {
        float dist = Vector3.Distance(transform.position, player.transform.position);

        // didShoot blocks further shots until ShootCoolDown resets it, and OnEnable also resets it
        // when the object is reactivated.
        if (dist < DistanceTillShoot && didShoot == false)
        {
            didShoot = true;
            anim.SetInteger("State", 2);
            FireBall();
        }
    }      

    public void StartWalking()
    {
        anim.SetInteger("State", 0);
    }

    public void FireBall()
    {
        PoolManager.instance.ReuseObject(bone, this.transform.position, this.transform.rotation, this.transform.localScale.x);
        StartCoroutine(ShootCoolDown(CoolDownTime));
    }

    public void ThrowBone()
    {
        PoolManager.instance.ReuseObject(bone, this.transform.position, this.transform.rotation, this.transform.localScale.x);
        StartCoroutine(ShootCoolDown(CoolDownTime));
    }

    IEnumerator ShootCoolDown(float coolDown)
    {
        yield return new WaitForSeconds(coolDown);
        didShoot = false;
    }
}
