/*
 * Drives a pooled pumpkin head that leaps toward the player's height, hangs in the air to fire one
 * pooled projectile, then falls away. Awake creates the projectile pool and derives the gravity
 * value. Each OnEnable restarts the WaitAttack coroutine, which changes the gravity and velocity
 * that Update integrates on every unpaused frame while isActive is true. Leaving the camera view
 * zeroes motion and deactivates the object, and OnDisable puts it back at its starting position,
 * so the next activation repeats the cycle.
 */
using UnityEngine;
using System.Collections;

public class PumpkinEnemyHead : MonoBehaviour {

    public GameObject Projectile;

    Player _player;
    Animator anim;

    [HideInInspector]
    public bool isActive = true;
    EnemyHealthManager enemyHealthScript;
    bool didAttack;
    public float jumpHeight = 1f;
    public float timeToJumpApex = .5f;

    public float GravityForce = 3f;

    float Mastergravity;
    float gravity;

    /// <summary>
    /// Captured once in Awake and restored in OnDisable, so every reuse starts from the same spot.
    /// </summary>
    Vector2 startingPos;
    [HideInInspector]
    public Vector3 velocity;

    void Awake(){    
        PoolManager.instance.CreatePool(Projectile, 5);
        anim = GetComponent<Animator>();
       _player = FindObjectOfType<Player>();
        startingPos = transform.position;
        // With the defaults (GravityForce 3, timeToJumpApex 0.5) this is -24. It is only stored
        // here, and gravity starts at 0, so the head stays put until WaitAttack copies this value
        // in.
        Mastergravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
        gravity = 0;
    }

    void OnBecameInvisible(){
        velocity = Vector2.zero;
        gravity = 0;

        gameObject.SetActive(false);
    }

    void OnEnable(){
        anim.SetInteger("State", 0);
        StartCoroutine(WaitAttack());
    }

    void SetActive(bool active){
        isActive = active;
    }

    /// <summary>
    /// Sets localScale.x to 1 when the player is to the left, and to -1 otherwise, including when
    /// both x values are equal.
    /// </summary>
    void FacePlayer(){
        if(_player.transform.position.x < transform.position.x)
        transform.localScale = new Vector3(1,transform.localScale.y,transform.localScale.z);
        else{
            transform.localScale = new Vector3(-1,transform.localScale.y,transform.localScale.z);
        }
    }

    
    IEnumerator WaitAttack(){
    

        FacePlayer();
        gravity = Mastergravity;
        isActive = true;
        float newVel = 0;
        // Launch speed is the vertical gap to the player, plus half of the gravity's size, plus 1.
        // With gravity -24 and the player 2 units higher, this gives 2 + 12 + 1 = 15.
        newVel = _player.transform.position.y - transform.position.y + Mathf.Abs(gravity) /2;
        newVel += 1;
        velocity.y = newVel;

        yield return new WaitForSeconds(1);

        anim.SetInteger("State", 1);

        // Zeroing both gravity and velocity freezes the head in mid-air for the shot.
        gravity = 0;
        velocity = Vector2.zero;
        yield return new WaitForSeconds(0.3f);
        // Passes localScale.x, which FacePlayer set to 1 or -1, so the projectile follows the
        // head's facing.
        PoolManager.instance.ReuseObject(Projectile, transform.position, transform.rotation, transform.localScale.x);

        yield return new WaitForSeconds(0.5f);
        // Restoring gravity from zero velocity lets the head drop from where it hovered.
        gravity = Mastergravity;
        yield return new WaitForSeconds(1);
        didAttack = false;
    }

    void OnDisable(){
        transform.position = startingPos;
        didAttack = false;
    }

	void Update () {
        if(!PauseManager.instance.gameIsPaused)
        {

            if(isActive){
                float deltaTime = Time.deltaTime;
        
 
                velocity.y += gravity * deltaTime;
                transform.Translate(velocity * deltaTime);
            }
        }
    }
}
