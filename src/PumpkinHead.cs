/*
 * Moves a floating pumpkin head that homes in on the player and is pushed aside briefly each time
 * it is hurt. OnEnable refills its health to 1000, marks it active and snaps it to HeadPosition.
 * Update then runs only while the game is unpaused and isActive is true. On a frame where the
 * health manager reports isHurt and no cooldown is running, GotHitCoolDown starts, and until it
 * clears gotHit the head stops steering and drives only its x speed. Otherwise FacePlayer sets the
 * facing and the sign of speed, and the head flies along the normalized direction to the player.
 */
using UnityEngine;
using System.Collections;

public class PumpkinHead : MonoBehaviour {

    public AudioClip jumpFx;

    public bool isActive;
    public Transform HeadPosition;
    public BoxCollider2D _headBoxCollider2D;

    Player _player;
    EnemyHealthManager _enemyHealthManager;

    Vector2 velocity;
    Vector2 direction;

    float attackFlySpeed;
    public float flySpeed;
    float speed;

    bool gotHit;


	void Awake () {
        _headBoxCollider2D = GetComponent<BoxCollider2D>();
        _enemyHealthManager = GetComponent<EnemyHealthManager>();
        _player = FindObjectOfType<Player>();
        speed = flySpeed;
	}

    void Start(){
    }

    public void Damage(){
    }

   

    public void SetActive(bool active){
        isActive = active;
    }

    void OnEnable(){
        // Health is reset to 1000 on every enable, so each release of the head starts fresh.
        _enemyHealthManager.CurrentenemyHealth = 1000;
        gotHit = false;
        isActive = true;
        transform.position = HeadPosition.position;
    }

    void OnDisable(){
        isActive = false;
    }

    void ChildWasDestroyed(){
    }

     /// <summary>
     /// Pairs scale 1 with +flySpeed and scale -1 with -flySpeed. When either branch runs,
     /// localScale.x * speed in Update comes out as +flySpeed. If the x values are equal, neither
     /// branch runs and both values stay as they were.
     /// </summary>
     void FacePlayer(){
        if(_player.transform.position.x < transform.position.x){
            transform.localScale = new Vector3(1,1,1);
            speed = flySpeed;
            attackFlySpeed = speed * 3;
        }
        else if(_player.transform.position.x > transform.position.x ){
            transform.localScale = new Vector3(-1,1,1);
            speed = -flySpeed;
            attackFlySpeed = speed * 3;
        }
    }

    /// <summary>
    /// Raises speed to 1.5 times flySpeed for 0.1 s, then returns it to flySpeed. gotHit stays true
    /// for 0.3 s in all.
    /// </summary>
    IEnumerator GotHitCoolDown(){
        speed = flySpeed * 1.5f;
        yield return new WaitForSeconds(0.1f);
        speed = flySpeed;
        yield return new WaitForSeconds(0.2f);
        gotHit = false;
    }
    

	void Update () {
        if(!PauseManager.instance.gameIsPaused && isActive)
        {
            if(_enemyHealthManager.isHurt && !gotHit){
                gotHit = true;
                StartCoroutine(GotHitCoolDown());
            }
            if(!gotHit){
                FacePlayer();
                Vector2 toPlayer = _player.transform.position - transform.position;
                direction = toPlayer.normalized;
                velocity = transform.localScale.x * direction * speed;
            }else{
                // While gotHit is set, speed is positive, so x motion follows localScale.x. With
                // scale 1 (player on the left) the head moves toward +x, away from the player.
                // velocity.y keeps its last value.
                velocity.x = transform.localScale.x * speed;
            }

            transform.Translate(velocity * Time.deltaTime);
        }
	}
}
