/*
 * Drives a finishing orb that falls under gravity and moves through Controller2D for collisions.
 * Start shows the sprite only in boss-rush mode and deactivates the object unless noBoss is set.
 * OrbAppear turns gravity on, and Update then accumulates fall speed, stops it on the ground and
 * moves the orb. Touching the player hides the sprite.
 */
using UnityEngine;



public class LevelFinishOrb : MonoBehaviour {
	AudioSource myAudio;
	public AudioClip appearFx;
	Animator anim;
	Controller2D _controller;
	SpriteRenderer _spriteRenderer;




	public float jumpHeight =4;
	public float timeToJumpApex =.4f;
	float maxFall; //max fall speed
	float gravity;
	float velocityXSmoothing;
	public Vector3 velocity;

	bool OrbDidAppear;
	public bool noBoss;

	
	void Start () {
		
		myAudio = GetComponent<AudioSource>();
		_spriteRenderer = GetComponent<SpriteRenderer>();
		anim = gameObject.GetComponent<Animator>();
		_controller = GetComponent<Controller2D>();
		// Gravity is derived from the jump height and the time to the apex. With the defaults of 4
		// and 0.4 it is -(2*4)/0.16 = -50 units per second squared.
		gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2);

		// SavedGameData.instance is read here without a null check, so it must exist before this
		// Start runs.
		if (SavedGameData.instance.IsBossRush)
		{
			_spriteRenderer.enabled = true;
		}
		else
		{
			_spriteRenderer.enabled = false;
		}

		if (!noBoss)
		{
			gameObject.SetActive(false);
		}


	}

	void OnEnable () {


    }

	void OnBecameVisible()
	{
		BetterSoundManager.instance.PlaySoundFx(appearFx);
	}


	public void OrbAppear()
	{
		if (!OrbDidAppear)
		{
			OrbDidAppear = true;
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{ // level finished
		if (col.gameObject.tag == "Player")
		{
			_spriteRenderer.enabled = false;
		}

	}


	void Update()
    {

        if (SavedGameData.instance.IsBossRush)
        {
            float delta = Time.deltaTime;
            if (OrbDidAppear)
            {
                velocity.y += gravity * delta;
            }

            // On landing, the vertical speed is cleared so the fall does not keep building, and
            // the animator switches to State 1.
            if (_controller.collisions.below)
            {
                velocity.y = 0;
                anim.SetInteger("State", 1);

            }

            _controller.Move(velocity * delta, false);





        }




    }
}
