/*
 * Controls a bat enemy with two modes chosen by isAsleep. An awake bat dashes at the player
 * whenever within 8 units, aiming 4 units above or below them, then stops and waits before the
 * next dash; when hurt it is pushed sideways away from the player. A sleeping bat hangs until seen
 * and within 7 units, drops for dropTime seconds, then flies level toward the player at a fixed
 * speed. Both modes move with transform.Translate and deactivate when far off screen or on
 * touching a LevelBoarder trigger; OnDisable resets the flags for the next enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingBat : MonoBehaviour {

	public AudioClip AppearFx;
	private Animator anim;
	private Player _player;
	private Vector2 velocity;
	private Vector2 direction;
	private SpriteRenderer _spriteRenderer;
	private EnemyHealthManager _enemyHealthManager;
	public bool isAsleep;
	public bool isActive = false;
	public float flySpeed = 0;
	private bool didAttack = false;
	private bool stopFlying = false;
	private bool wasTriggered = false;
	private bool didDrop = false;
	public float dropTime = 1f;
	private bool wasSeen;
	//velocity value to represent gravity
	private float gravity = 0;

	public float timeToJumpApex = .5f;
	public float GravityForce = 3;

    // Use this for initialization
    void Awake()
    {
        _player = FindObjectOfType<Player>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _enemyHealthManager = GetComponent<EnemyHealthManager>();
		anim = GetComponent<Animator> ();
    }
	void Start () {

		//calculate gravity based on player jumping height
		gravity = -(2 * GravityForce) / Mathf.Pow (timeToJumpApex, 2);

		// Sleeping bats start at scale 1 with their health set to 5.
		if (isAsleep == true)
        {
            transform.localScale = new Vector3(1, 1, 1);
            _enemyHealthManager.enemyHealth = 5;
            _enemyHealthManager.CurrentenemyHealth = 5;
        }
	}
	void OnEnable(){
		if (isAsleep == true) {
            transform.localScale = new Vector3(1, 1, 1);
            anim.SetInteger ("State", 1);
		}
		isActive = true;
	}

	void OnBecameVisible(){
		wasSeen = true;
	}

	void SetActive(bool active){
		isActive = active;
	}

	void OnDisable(){
		if (isAsleep == true) {
			anim.SetInteger ("State", 0);
		}
		velocity = Vector2.zero;
		wasSeen = false;
		wasTriggered = false;
		isActive = false;
		didAttack = false;
		didDrop = false;
		// stopFlying is left true so a re-enabled awake bat stays still until its next dash.
		stopFlying = true;
		StopAllCoroutines ();
	}

	/// <summary>
	/// flipX is true when the player is to the right; the hurt push and the sleeping bat's flight
	/// read it.
	/// </summary>
	void FacePlayer(){
        if (_player.transform.position.x < transform.position.x)
        {
            _spriteRenderer.flipX = false;
        }
		else {
            _spriteRenderer.flipX = true;
		}
	}

	/// <summary>
	/// One dash: flies 0.6 s along the normalised aim, then stopFlying lets Update zero velocity,
	/// and 0.4 s later didAttack clears. E.g. bat at (0,0), player at (3,-2): aim (3,-6), direction
	/// about (0.447,-0.894).
	/// </summary>
	IEnumerator Shoot(){
        stopFlying = false;

		didAttack = true;
		Vector2 normalizeDirection = Vector2.zero;
		Vector3 newPos = new Vector3(_player.transform.position.x, _player.transform.position.y, 0);
		if (_player.transform.position.y < transform.position.y) {
			newPos = new Vector3(_player.transform.position.x, _player.transform.position.y-4, 0);
			normalizeDirection = newPos - transform.position;
		}
		else {
			newPos = new Vector3(_player.transform.position.x, _player.transform.position.y+4, 0);
			normalizeDirection = newPos - transform.position;
		}
		direction = normalizeDirection.normalized;

		velocity = transform.localScale.x * direction * flySpeed;
		yield return new WaitForSeconds (.6f);
		stopFlying = true;
		yield return new WaitForSeconds (.4f);
		didAttack = false;
	}

	/// <summary>
	/// Update subtracts this gravity of 12 from velocity.y each frame until didDrop is set; with
	/// dropTime 1 the fall speed reaches about 12 units per second.
	/// </summary>
	IEnumerator DropDelay(){
		FacePlayer ();
		gravity = 12f;
		isActive = true;
		yield return new WaitForSeconds (dropTime);
		didDrop = true;
		anim.SetInteger ("State", 0);
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag == "LevelBoarder") {
			gameObject.SetActive (false);
		}
	}

	void Update () {
        if (!PauseManager.instance.gameIsPaused)
        {
            float deltaTime = Time.deltaTime;


            if (isActive)
            {
                float playerDis = Vector3.Distance(transform.position, _player.transform.position);

                // Deactivates when off screen after having been seen and more than 16 units from
                // the player.
                if (!_spriteRenderer.isVisible && wasSeen && playerDis > 16)
                {
                    gameObject.SetActive(false);
                }

                if (isAsleep == false)
                {
                    // A dash starts only when close, not mid-dash and not hurt; otherwise, once
                    // the dash time has run out, the bat hovers.
                    if (playerDis < 8f && !didAttack && !_enemyHealthManager.isHurt)
                    {
                        FacePlayer();
                        StartCoroutine(Shoot());
                    }
                    else if (stopFlying)
                    {
                        velocity = Vector2.zero;
                    }

                    if (_enemyHealthManager.isHurt)
                    {
                        // Pushes away from the player: facing right (flipX) gives -10 on x.
                        if (_spriteRenderer.flipX)
                        {
                            velocity.x = -10f;
                        }
                        else
                        {
                            velocity.x = 10f;
                        }
                    }


                    transform.Translate(velocity * deltaTime);
                }
                else
                {
                    if (wasSeen && !wasTriggered && playerDis < 7f)
                    {
                        wasTriggered = true;
                        anim.SetInteger("State", 2);
                        StartCoroutine(DropDelay());
                    }
                    if (wasTriggered && !didDrop)
                    { //drop 
                        velocity.y -= gravity * deltaTime;
                    }

                    if (wasTriggered && didDrop == true)
                    {
                        velocity.y = 0;
                        // didAttack marks that the launch direction was chosen once, so the bat
                        // keeps it instead of tracking the player.
                        if (didAttack == false)
                        {
                            FacePlayer();
                            didAttack = true;
                            if (_spriteRenderer.flipX)
                            {
                                velocity.x = 8f;
                            }
                            else
                            {
                                velocity.x = -8f;
                            }


                        }
                    }

                    transform.Translate(velocity * deltaTime);
                }
            }
        }
       


	}
}
