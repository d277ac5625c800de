using UnityEngine;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using ControlFreak2;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Player : MonoBehaviour
{


	private NoConnectionFound _noConnectionFound;
	private UnityAds _unityAds;


	//this is used to turn on God Mode and never take damage. You never die!
	public bool GodMode;

	//this is used to turn on a 1 frame collision detection.
	public bool TurnOnBoundsCollision;

	[HideInInspector]public float moveSpeed = 6;
	public bool bubbleJump = true;
	public float jumpHeight = 4;
	public bool DisablePlayerMovement;
	public float timeToJumpApex = .4f;
	float accelerationTimeAirborne = 0.2f;
	float accelerationTimeGrounded = 0.1f;
	public float hitPoints = 100f;
	//these are the sound clips that this script controls
	public AudioClip AxeFX;
	public AudioClip jumpFx;
	public AudioClip landFx;
	public AudioClip attackFx;
	public AudioClip hurtFx;
	public AudioClip deadFx;
	//sets the total number of sub weapon projectiles on screen
	public int activeProjectiles = 3;

	ProCamera2DRooms _proCamera2DRooms;
	Animator anim;
	Controller2D _controller2D;
	SpriteRenderer _spriteRenderer;
	protected Color _initialColor;

	Image lifeBarFill;
	Image subWeaponGUI;
	Text ammoCountText;
	Text LivesTextGUI;


	//this dictionary creates a sprite reference of all the sub weapon sprites used in the GUI
	Dictionary<string,Sprite> subWeaponDic = new Dictionary<string,Sprite>();


	//this is a bool to check if the input is pressing right if false it's pressing left.
	public bool pressingRight;

	//if the player is pressing left then this is true.
	public bool pressingLeft;

	//the player input to each axis.
	public Vector2 input;

	public bool didJump;

	bool isJumping;

	bool canTakeDamage = true;


	//this float is used to reset the max fall acceleration to the initial gravity
	float maxFall;

	//At startup we will calculate values for jumping and gravity.
	float gravity;  
	float jumpVelocity;
	float doubleJumpVelocity;


	//the velocity of the character.
	public Vector3 velocity;

	//used to smooth the X axis of the velocity
	float velocityXSmoothing;

	//this determines if the player lands on the ground. I did this so the level cannot override
	//the landing sound.
	bool didLandOnGround;

	//this is true if the player is on a platform that is moving to allow a speed bonus
	public bool onMovingTile;

	//used to block player from attack if player is in the middle of an attack
	bool canAttack;

	//checks if the player is attacking so it can prevent continue attacking.
	bool isAttacking;

	//If the player attacks then this will activate the attack box trigger in x time.
	AttackTrigger attackTriggerBox;

	//projectile change is changed by the sub weapon type
	public GameObject projectile;

	//if this is true a fireballsheild is running. If 3 fireballs are instances then this is true.
	bool fireSheildInUse;

	//this makes sure the player cannot create the fireshield more then once.
	bool fireShieldIsRunning;

	//this is a list of projectiles the player can use. 0 == Axe -- 1==dagger -- 2 == fireshield -- 3 == boomrang
	public GameObject [] subWeaponList;

	//this delay prevents player from sending another projectile
	bool fireDelay;

	//this is the current weapom the player is using
	public int currentSubWeapon;

	//this is the amount of subweapon power the player has
	public int subWeaponAmmo;

	//this is holder that makes sure the projectile get backs on track.
	Transform firePoint;

	//this bool is used to check if the player has been hurt
	bool isHurt;

	//this knocks the player back if hit
	bool knockBackPlayer;

	//used by the player died function.
	bool isDead;

	//used to move player to next room up
	bool goingUP;

	//used to move player to next room down
	bool goingDown;

	//this bool are set to true when the player is moving to the next level. It blocks the controls
	//while the player transitions to the next level
	bool isTransitioning ;

	//so the player stop moving when in level
	bool affectedByBounds;

	//used to check if player is in the boss room or not
	bool inBossRoom;

	//holdes the max hit points of the player
	float maxHitPoints = 100f;

	//this keeps track of what room the player is on
	int currentRoom;

	//checks if the player is on the correct level.
	public CheckLevelBounds _checkLevelBounds;

	//this is used for the door type. It updates the level bounds.
	public bool atDoor;

	ExtraLifeAd ad;





	//this plays the melee attack and turns the attack trigger box on for a short time.
	IEnumerator Attack(){

		isAttacking = true;
		BetterSoundManager.instance.PlaySoundFx (attackFx);
		canAttack = false;
		velocity.x = 0;
		anim.SetInteger ("State", 5);
		attackTriggerBox.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.25f);
		attackTriggerBox.gameObject.SetActive (false);
		canAttack = true;
		isAttacking = false;
	}

	//this plays the attack animation while a sub weapon is thrown.
	IEnumerator ProjectileAttack(){

		isAttacking = true;
		canAttack = false;
		velocity.x = 0;
		anim.SetInteger ("State", 5);
		yield return new WaitForSeconds (0.25f);
		canAttack = true;
		isAttacking = false;
	}


	void Awake() {
		//this part is used by the PRO CAMERA to detect the players position
		//and enable or disable other rooms.
		GameObject MainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		_proCamera2DRooms = MainCam.GetComponent<ProCamera2DRooms> ();

		if (SavedGameData.instance != null) {
			transform.position = ReSpawnManager.instance.currentCheckPoint;
		}

		_controller2D = GetComponent<Controller2D> ();

		//the animator is used to control the players animation based on the player's state
		//in state machine function. Searches the entire gameObject for an animator component
		anim = gameObject.GetComponent<Animator> ();

		//this attack trigger box is used as the attack collider. It's type is a trigger.
		attackTriggerBox = FindObjectOfType<AttackTrigger> ();

		//set to false because the CSharp Invoke of deactive time was glitching.
		attackTriggerBox.gameObject.SetActive (false);

		//this gets it's own sprite
		_spriteRenderer = GetComponent<SpriteRenderer> ();

		//material setting sets the default float of the flash amount to 0.
		_spriteRenderer.material.SetFloat ("_FlashAmount",0f);



		//all of the connection checker  is used at the gameOVer screen in the playerDied function and CheckConnection.
		//it starts off inactive then when the player dies it is activated.
		_noConnectionFound = FindObjectOfType<NoConnectionFound> ();
		_noConnectionFound.gameObject.SetActive (false);

		_unityAds = FindObjectOfType<UnityAds> ();

		ad = FindObjectOfType<ExtraLifeAd> ();
	}


	// Use this for initialization
	void Start () {
		//this grabs the player's fire point
		firePoint = GameObject.Find ("PlayerFirePoint").transform;

		//used to change the fill ammount of the health bar by percentage	
		lifeBarFill = GameObject.FindGameObjectWithTag ("LifeBarFill").GetComponent<Image>();

		//used to change the sub weapon sprite on the HUD	
		subWeaponGUI = GameObject.Find("CurrentSubWeapon").GetComponent<Image>();

		// 600 matches no case in ProjectileWeapom, so firing before any pickup spends no ammo and
		// only starts the half-second fire delay.
		currentSubWeapon = 600;



		for(int i = 0; i < subWeaponList.Length; i++){
			GameObject g = subWeaponList [i];

			//this gets the sprite from the gameObject type. We add that sprite in a list and then dissable the canvasGroup GUI at start up
			//so it's unseen.
			if (g.name == "BoomerRang") {
				// Pool sizes are 3 for the object named "BoomerRang" and 5 for the rest; the fire
				// shield's loop reads badguys[0] to [2], so at least three pooled entries must
				// exist.
				PoolManager.instance.CreatePool (g, 3);

			} else {
				PoolManager.instance.CreatePool (g, 5);

			}

			SpriteRenderer sprite;

			if (g.name == "AxeParent") {
				sprite = g.GetComponentInChildren<SpriteRenderer> ();
			} 

			else if (g.name == "PlayerSawParent") {
				sprite = g.GetComponentInChildren<SpriteRenderer> ();
			}else {
				sprite = g.GetComponent<SpriteRenderer> ();
			}

			// Sprites are keyed by list index as a string, so ChangeSubWeapon's "0" to "3" lookups
			// need at least four entries in subWeaponList; a duplicate index cannot occur, but
			// running Start twice would throw on Add.
			subWeaponDic.Add (i.ToString (),sprite.sprite);
		}




		//this lookup is needed to adjust for the alpha value of the sprite.
		subWeaponGUI.color = Color.clear;



		//this lookup lets the player the player know how many projectiles it has.
		ammoCountText = GameObject.Find ("AmmoCount").GetComponent<Text> ();

		ammoCountText.text = subWeaponAmmo.ToString ();


		//this lookup let's the player know how mnay lives it has.
		LivesTextGUI = GameObject.Find ("LivesText").GetComponent<Text>();

		LivesTextGUI.text = ReSpawnManager.instance.Lives.ToString ();




		//calculate jump and gravity time.
		gravity = -(2 * jumpHeight) / Mathf.Pow (timeToJumpApex, 2);
		// Worked example with the defaults jumpHeight 4 and timeToJumpApex 0.4: gravity =
		// -(2*4)/0.16 = -50 and jumpVelocity = 50*0.4 = 20, so the arc peaks 4 units up after 0.4
		// seconds.
		jumpVelocity = Mathf.Abs (gravity) * timeToJumpApex;




		//this sets the SavedGameData so the Boomerang does not get called when we are in the boss room.
		if (SavedGameData.instance != null) {
			SavedGameData.instance.bossIsActive = false;
		}

		StartCoroutine (DelayEnemyActivation());


	}
		

	public void ShockWave(){
		Damage (10);
	}





	IEnumerator DelayEnemyActivation(){

		RoomBounds _roomBounds = FindObjectOfType<RoomBounds> ();
		yield return new WaitForSeconds (0f);
		_roomBounds.ActiveGameObjectsInRoom ();

	}








	public void ChangeSubWeapon( int type){

		if (type == 0) {
			currentSubWeapon = type;
			projectile = subWeaponList [0];

			subWeaponGUI.sprite = subWeaponDic ["0"];

			//this makes the sub weapon on the HUD GUI visible
			subWeaponGUI.color = Color.white;
		} else if (type == 1) {
			currentSubWeapon = type;
			projectile = subWeaponList [1];
			subWeaponGUI.sprite = subWeaponDic ["1"];

			//this makes the sub weapon on the HUD GUI visible
			subWeaponGUI.color = Color.white;

		} else if (type == 2) {

			// Types 2 and 3 cross over: type 2 uses list entry 3 and type 3 uses entry 2, and
			// currentSubWeapon keeps the type, which is what ProjectileWeapom switches on.
			currentSubWeapon = type;
			projectile = subWeaponList [3];
			subWeaponGUI.sprite = subWeaponDic ["3"];

			//this makes the sub weapon on the HUD GUI visible
			subWeaponGUI.color = Color.white;

		} else if (type == 3) {

			currentSubWeapon = type;
			projectile = subWeaponList [2];
			subWeaponGUI.sprite = subWeaponDic ["2"];

			//this makes the sub weapon on the HUD GUI visible
			subWeaponGUI.color = Color.white;

		} else if (type == 4) {

			subWeaponAmmo += 3;
			ammoCountText.text = subWeaponAmmo.ToString ();

		} else if (type == 5) {

			subWeaponAmmo += 6;
			ammoCountText.text = subWeaponAmmo.ToString ();

		} else if (type == 6) {
			// Health pickup adds 25 and is clamped to maxHitPoints, so 90 becomes 100, not 115.
			hitPoints += 25;
			
			if (hitPoints > maxHitPoints) {
				hitPoints = maxHitPoints;
			}

			UpdateHealthBar ();

		} else if (type == 7) {
			// Full heal sets 100; the clamp only matters if maxHitPoints is lowered below that.
			hitPoints = 100;

			if (hitPoints > maxHitPoints) {
				hitPoints = maxHitPoints;
			}

			UpdateHealthBar ();
		}
	}









	IEnumerator ProjectileWeapom(int subWeapon){
		
			
		switch (subWeapon) {
			case 0:
				// Each case spends its own ammo cost: 1 for types 0 and 1, 3 for the shield and 2
				// for type 3; below the cost nothing is thrown but the fire delay still runs.
				if (subWeaponAmmo >= 1) {
				subWeaponAmmo--;
				ammoCountText.text = subWeaponAmmo.ToString ();
				//this plays the axe sound
				BetterSoundManager.instance.PlaySoundFx (AxeFX);

				//we move the player the direction is facing.

				PoolManager.instance.ReuseObject (projectile, firePoint.position, firePoint.rotation, transform.localScale.x);


			} 



			break;

		case 1:
			if (subWeaponAmmo >= 1) {			
				subWeaponAmmo--;
				ammoCountText.text = subWeaponAmmo.ToString ();

				//we move the player the direction is facing.

				PoolManager.instance.ReuseObject (projectile, firePoint.position, firePoint.rotation, transform.localScale.x);

			}


			break;

		case 2:
			if (subWeaponAmmo >= 3) {

				// While a shield is out, pressing fire again launches it with ShootFireShield and
				// spends no ammo.
				if (!fireSheildInUse) {
					subWeaponAmmo -= 3;
					ammoCountText.text = subWeaponAmmo.ToString ();
					activeProjectiles = 3;
					// Color channels are 0 to 1 in Unity, so 200 saturates to full red at 40
					// percent alpha.
					subWeaponGUI.color = new Color (200, 0, 0, 0.4f);

					fireSheildInUse = true;

					//we move the player the direction is facing.

					for (int i = 0; i < 3; i++) {
						Vector3 playerPos = new Vector3 (transform.position.x, transform.position.y + 2.5f, transform.position.z);

						PoolManager.instance.ReuseObject (projectile, playerPos, firePoint.rotation, transform.localScale.x);

						PoolManager.instance.badguys [i].PlaySound ();

						// The three shield pieces spawn 0.3 seconds apart, so this coroutine takes
						// about 0.9 seconds plus the closing 0.5 second delay before fireDelay
						// clears.
						yield return new WaitForSeconds (.3f);
					}

				} else {
					StartCoroutine (ShootFireShield ());

				}



			}



			break;
		case 3:

			if (subWeaponAmmo >= 2) {				
				subWeaponAmmo-=2;
				ammoCountText.text = subWeaponAmmo.ToString ();

				//we move the player the direction is facing.
				PoolManager.instance.ReuseObject (projectile, new Vector3(transform.position.x - (transform.localScale.x * 0.3f), transform.position.y, 0), firePoint.rotation, transform.localScale.x);

			}

			break;

		}

		// fireDelay is set by the caller and only cleared here, so every throw is locked out for
		// at least half a second.
		yield return new WaitForSeconds (0.5f);
		fireDelay = false;
	}

	//this function is called when a projectile can with the fireball if the active projectiles count is less then 3.
	//otherwise the whole sheild is destoryed.
	public void FireShieldGone(){
		
			StartCoroutine (ShootFireShield ());

	}




	public IEnumerator ShootFireShield(){

		// fireShieldIsRunning makes repeated calls from FireShieldGone, Damage and the fire button
		// a no-op until the two-second wait ends.
		if (!fireShieldIsRunning) {
			fireShieldIsRunning = true;
			foreach (BoomerRang b in PoolManager.instance.badguys) {

				// Only pieces on screen are launched; the rest are told not to shoot.
				if (b._spriteRenderer.isVisible) {
					b.shootSheild = true;
				} else {
					b.shootSheild = false;
				}

			}
			yield return new WaitForSeconds (2f);
		
			subWeaponGUI.color = new Color (1f, 1f, 1f, 1f);
			fireSheildInUse = false;
			fireShieldIsRunning = false;
		} else {
			yield return null;
		}
	}


	void StateMachine(){
		

		//if the player is on the ground and you press left or right
		if (_controller2D.collisions.below && input.x != 0 && !isAttacking ) {
			//state is walking
			anim.SetInteger ("State", 1);


		}

		//this performs a jump if the player is on the ground
		if (CF2Input.GetButtonDown ("Jump") && _controller2D.collisions.below ) {
			Jump (1);


		} //this lets the player jump high if you hold it down
		else if (CF2Input.GetButtonUp ("Jump") && _controller2D.collisions.below == false ) {
			Jump (2);


		}



		//this performs a jump if the player is on the ground
		if (CF2Input.GetKeyDown(KeyCode.Space) && _controller2D.collisions.below ) {
			Jump (1);

			//this lets the player jump high if you hold it down
		} else if (CF2Input.GetKeyUp (KeyCode.Space) ) {
			Jump (2);
		}



		//This checks to see if the player is attacking or not and checks to see if the attack animation
		//is playing or not. If the attack animation is not playing then we set the player
		//to go into an attack animation.
		if (CF2Input.GetButtonDown("Fire1") && !isAttacking){
			StartCoroutine (Attack ());			

		}




		//This checks to see if the player is attacking or not and checks to see if the attack animation
		//is playing or not. If the attack animation is not playing then we set the player
		//to go into an attack animation.
		if (CF2Input.GetButtonDown("Project") && !isAttacking && !fireDelay && subWeaponAmmo > 0){
			fireDelay = true;
			StartCoroutine (ProjectileAttack ());
			//this projectiling is for projecting weapons

			StartCoroutine (ProjectileWeapom (currentSubWeapon));
		}



		//This checks to see if the player is attacking or not and checks to see if the attack animation
		//is playing or not. If the attack animation is not playing then we set the player
		//to go into an attack animation.
		if (CF2Input.GetKeyDown(KeyCode.M)  && !isAttacking){
			StartCoroutine (Attack ());			
		}


		//this checks if the player is in the air and is currently decending
		//if true then play the fall animation.
		if (_controller2D.collisions.below == false && velocity.y < 0f && !isAttacking) {
			//state is falling
			anim.SetInteger ("State", 4);

		}





		//if the player is on the ground and you are not pushing
		//any buttons
		if (_controller2D.collisions.below == true && input.x == 0  && velocity.y < 1f  && !isAttacking) {
			//state is idle
			anim.SetInteger("State", 0);

		}


	}


	public void Jump(float jumpCutOff){

		if (jumpCutOff == 1) {

			isJumping = true;

			BetterSoundManager.instance.PlaySoundFx (jumpFx);
			anim.SetInteger ("State", 3);


			velocity.y = jumpVelocity;

		} else if (bubbleJump == false) {


			isJumping = false;

			// The cut only lowers upward speed above 5; a player already slower or falling keeps
			// its velocity.
			if (velocity.y > 5f) {
				velocity.y = 5;
			}


		}
	}

	public IEnumerator BubbleBounce(){

			bubbleJump = true;
			isJumping = true;

			BetterSoundManager.instance.PlaySoundFx (jumpFx);
			anim.SetInteger ("State", 3);


			velocity.y = jumpVelocity;
			// isJumping stays true for 0.2 seconds so the ground check in Update does not zero the
			// bounce on the first frame.
			yield return new WaitForSeconds (0.2f);
			isJumping = false;
	}

	void UpdateHealthBar(){

		if(hitPoints < 0)
		{
			hitPoints = 0;
		}


		// Health bar width is a fraction of maxHitPoints: 75 of 100 scales the fill to 0.75;
		// negative health is first clamped to 0.
		float lifeBarScale = hitPoints/maxHitPoints;

		lifeBarFill.rectTransform.localScale = new Vector3(lifeBarScale,1,1); 



	}






	protected virtual IEnumerator WhiteFlicker()
	{
		

		for (int i = 0; i < 3; i++){
			_spriteRenderer.material.SetFloat ("_FlashAmount",1f);
			yield return new WaitForSeconds(0.05f);
			_spriteRenderer.material.SetFloat ("_FlashAmount",0f);
			yield return new WaitForSeconds(0.05f);
			// Each pass ends lit again, so the final line is needed to leave the sprite unflashed.
			_spriteRenderer.material.SetFloat ("_FlashAmount",1f);
		}

		_spriteRenderer.material.SetFloat ("_FlashAmount",0f);
	}


	/// <summary>
	/// Knockback lasts 0.15 seconds with camera room switching off, then a further second of
	/// invulnerability before damage is allowed again.
	/// </summary>
	IEnumerator KnockBackCoolDown(){

		TurnOnBoundsCollision = true;
		_proCamera2DRooms.AutomaticRoomActivation = false;
		affectedByBounds = true;
		knockBackPlayer = true;
		yield return new WaitForSeconds (.15f);
		TurnOnBoundsCollision = false;
		affectedByBounds = false;
		knockBackPlayer = false;
		_proCamera2DRooms.AutomaticRoomActivation = true;
		yield return new WaitForSeconds (1f);
		canTakeDamage = true;

	}


	public void Damage(float damage){

		if (!GodMode) {
			// isHurt clears after 0.3 seconds but canTakeDamage only after about 1.15 seconds, so
			// the second flag decides when the next hit lands.
			if (!isHurt && canTakeDamage) {
				//this prevents the player from getting too much damage.
				isHurt = true;
				canTakeDamage = false;

				BetterSoundManager.instance.PlaySoundFx (hurtFx); 



				hitPoints -= damage;
				//this makes the player flash white
				StartCoroutine (WhiteFlicker ());

				//this updates the health bar on the HUD
				UpdateHealthBar ();

				StartCoroutine (KnockBackCoolDown ());

				//this knocks the player back after being hurt
				if (_controller2D.collisions.below) {
					velocity.x = -transform.localScale.x * (5);
					velocity.y = 5;

				} else {
					velocity.x = -transform.localScale.x * (5);
				}


				//starts the cool down for the hurt animation
				StartCoroutine (HurtCoolDown ());

				//destroys the fire sheild if there was one out.
				if (fireSheildInUse) {
					StartCoroutine (ShootFireShield ());

				}

				//this checks to see if the health is zero or less.
				//then we end the game.
				if (hitPoints <= 0) {

					// SavedGameData.instance is read without a null check here, unlike in Awake
					// and Start.
					if (SavedGameData.instance.AdRemovePurchased > 0) {
						StartCoroutine (PlayerDiedNoAds (0f));
					} else {
						StartCoroutine (PlayerDied (0f));

					}
				}


			}

		} else {
			return;
		}
	}

	public void SpikeDeath(){


		if (SavedGameData.instance.AdRemovePurchased > 0) {
			StartCoroutine (PlayerDiedNoAds (0f));
		} else {
			StartCoroutine (PlayerDied (0f));

		}
	}



	IEnumerator CheckConnection(){
		
		float startTime = Time.timeSinceLevelLoad;
		Ping ping = new Ping ("8.8.8.8");

		while (true) {
			string internetAvailableText = "Checking network...";
			if (ping.isDone) {
				internetAvailableText = "Network available.";
				_unityAds.GetAdd ();
				networkAvailable = true;
				isCheckingConnection = false;
				_unityAds.GetAdd ();
				yield break;
			}
			if (Time.timeSinceLevelLoad - startTime > 10f) {
				internetAvailableText = "No network.";
				print (internetAvailableText);
				networkAvailable = false;
				yield return new WaitForSeconds (5f);
				isCheckingConnection = false;
				yield break;
			}
			yield return new WaitForEndOfFrame ();
		}


    }

	IEnumerator PlayerDiedNoAds(float delay){

		// isDead stops a second death in the same scene from taking another life; the scene reload
		// resets it.
		if (!isDead) {
			isDead = true;

			//this plays the player dead sound

			BetterSoundManager.instance.PlaySoundFx (deadFx);



			//this reduces the players life by 1 on death.
			ReSpawnManager.instance.Lives -= 1;


			//this plays the death animation of the player
			anim.SetBool("dead",true);
			//after a short delay we turn off the animation
			//if we then turn on the gameOver screen. At the gameOver screen
			//we now have the animation turned off. If at some point
			//we add a loop the the gameover animation. It will contintue to loop
			//because the animation would turn off after the delay. 
			yield return new WaitForSeconds(0.03f);
			anim.SetBool("dead",false);
			yield return new WaitForSeconds(.9f);



			//this changed the lives count text for the player on the HUD
			LivesTextGUI.text = ReSpawnManager.instance.Lives.ToString ();

			//if the player has lives left we restart the player
			//else we did so we end the game
			if (ReSpawnManager.instance.Lives <= 0) {

					LoadLevelNoAds ();

				

			} 
			else if(ReSpawnManager.instance.Lives > 0){
				//restarts the player
				int gameIndex = SceneManager.GetActiveScene ().buildIndex;
				SceneManager.LoadScene (gameIndex);

			}
		}

	}


	IEnumerator PlayerDied(float delay){

		if (!isDead) {
			StartCoroutine (CheckConnection ());

			isDead = true;

			//this plays the player dead sound

			BetterSoundManager.instance.PlaySoundFx (deadFx);



			//this reduces the players life by 1 on death.
			ReSpawnManager.instance.Lives -= 1;


			//this plays the death animation of the player
			anim.SetBool("dead",true);
			//after a short delay we turn off the animation
			//if we then turn on the gameOver screen. At the gameOver screen
			//we now have the animation turned off. If at some point
			//we add a loop the the gameover animation. It will contintue to loop
			//because the animation would turn off after the delay. 
			yield return new WaitForSeconds(0.03f);
			anim.SetBool("dead",false);
			yield return new WaitForSeconds(.9f);



			//this changed the lives count text for the player on the HUD
			LivesTextGUI.text = ReSpawnManager.instance.Lives.ToString ();

			//if the player has lives left we restart the player
			//else we did so we end the game
			if (ReSpawnManager.instance.Lives <= 0) {


					// Both branches end by resetting to three lives at the default checkpoint
					// unless the extra-life ad was accepted.
					if (_unityAds.AdisReadyToPlay) {
						ad.MoveToCenter();
						// Waits one frame at a time until the ad panel hides itself.
						while (ad.gameObject.activeInHierarchy) {
							yield return new WaitForEndOfFrame ();
						}

						if(!ad.yesPressed){
							LoadLevelNoInternet ();
						}
	

					} else {
						_noConnectionFound.gameObject.SetActive (true);

						_noConnectionFound.MoveToCenter();

						while (_noConnectionFound.gameObject.activeInHierarchy) {
							
							yield return new WaitForEndOfFrame ();
						}


						LoadLevelNoInternet ();
					}
				

			} 
			else if(ReSpawnManager.instance.Lives > 0){
				//restarts the player
				int gameIndex = SceneManager.GetActiveScene ().buildIndex;
				SceneManager.LoadScene (gameIndex);

			}
		}
	}


	void LoadLevelNoAds(){
		// The no-ads path restores 30 lives while the ad path restores only 3.
		ReSpawnManager.instance.Lives = 30;
		ReSpawnManager.instance.currentCheckPoint = ReSpawnManager.instance.defultPosition;
		int gameIndex = SceneManager.GetActiveScene ().buildIndex;
		SceneManager.LoadScene (gameIndex);

	}

	void LoadLevelNoInternet(){
		ReSpawnManager.instance.Lives = 3;
		ReSpawnManager.instance.currentCheckPoint = ReSpawnManager.instance.defultPosition;
		int gameIndex = SceneManager.GetActiveScene ().buildIndex;
		SceneManager.LoadScene (gameIndex);

	}

	public void StartGameAfterAd(){
		int gameIndex = SceneManager.GetActiveScene ().buildIndex;
		SceneManager.LoadScene (gameIndex);

	}

	public void UpdateLivesGUI(){
		LivesTextGUI.text = ReSpawnManager.instance.Lives.ToString ();

	}

	IEnumerator HurtCoolDown(){

		yield return new WaitForSeconds (0.3f );
		isHurt = false;

	}


	void PauseTheGame(){

		// PauseManager.PauseTheGame also pauses and resumes the sounds.
		PauseManager.instance.PauseTheGame ();

		// The animator is toggled rather than set, so it stays in step with the pause only if
		// every pause goes through this method.
		if (!anim.enabled) {
			anim.enabled = true;
		} else {
			anim.enabled = false;
		}

	}






	bool networkAvailable;
	bool isCheckingConnection;

	void Update() {
		// While no network is found this retries continuously: each check waits up to 10 seconds,
		// then 5 more, before the next ping starts.
		if (!networkAvailable && !isCheckingConnection) {
			
			isCheckingConnection = true;
			StartCoroutine (CheckConnection ());
		}




		//this checks to see if the player has made the game pause
		//we only want to pause the game if the gameisn't over.
		if (CF2Input.GetKeyDown(KeyCode.P)) {
			PauseTheGame ();
		}



		//if the game is not paused then we let the game move like normal
		if (!PauseManager.instance.gameIsPaused) {

			float deltaTime = Time.deltaTime;






			if (DisablePlayerMovement && !isTransitioning) {

				//if the player is not on the ground then we resume gravity
				if (_controller2D.collisions.below == false) {
					velocity.x = 0;
					velocity.y += gravity * deltaTime;
				} else {
					//we stop his movement
					//we set the animation to idle
					anim.SetInteger ("State", 0);
					velocity = Vector2.zero;
				}


			}

			//if the player is not transitioning then we moving the player normally
			if (!isTransitioning) {

				//we get if the player is pressing keys “Left,” “Right,” “A” or “D.”
				input.x = CF2Input.GetAxisRaw ("Horizontal");



				//this is used to check if the player is on the ground or not.
				//the purpose is to prevent the player from being able to change their direction
				//while attacking.
				if (DisablePlayerMovement == false) {
					
					if (_controller2D.collisions.below == false) {
						didLandOnGround = false;

					}



					// On the ground an attack freezes horizontal input; in the air the player can
					// still steer.
					if (_controller2D.collisions.below == true && isAttacking) {
						input.x = 0;
					}



					//this checks the state machine animator to see what state 
					//the player is in
					if (!isDead) {
						StateMachine ();
					}




					//this fires or projectiles
					if (CF2Input.GetKeyDown (KeyCode.N) && !isAttacking && !fireDelay && subWeaponAmmo > 0) {
						fireDelay = true;
						StartCoroutine (ProjectileAttack ());
						//this projectiling is for projecting weapons

						StartCoroutine (ProjectileWeapom (currentSubWeapon));


					}




					//if the players X input is greater then zero then we are pressing right.
					if (input.x > 0) {
						
						pressingRight = true;
						pressingLeft = false;

						//we then turn the player the correct direction
						transform.localScale = new Vector3 (1, 1, 1);


						//if the player is on a moving platform then we add a speed bonus
						if (onMovingTile) {
							
							// On a moving tile speed is added to the platform's carried velocity
							// instead of replacing it.
							velocity.x += moveSpeed;


						}
						//else it's just move speed!
						else {
							velocity.x = moveSpeed;

						}





						//else if the players X input is less then zero then we are pressing left.
					} else if (input.x < 0) {

						pressingRight = false;
						pressingLeft = true;


						//we then turn the player the correct direction
						transform.localScale = new Vector3 (-1, 1, 1);


						//if the player is on a moving platform then we add a speed bonus
						if (onMovingTile) {
							velocity.x -= moveSpeed;


						}
						//else it's just move speed!
						else {
							velocity.x = -moveSpeed;
						}
					}else {

						
						pressingRight = false;
						pressingLeft = false;

						//if the player is not on a moving platform then we need to set the velocity to zero
						//if velocity is zero.
						if (!onMovingTile) {
							
							velocity.x = 0;
						}




					}





					//this makes sure the player is not longer affected by gravity while on the ground.
					if (_controller2D.collisions.below && !isJumping) {
					
						velocity.y = 0;

						//if the player lands on the ground we play the land sound.
						//first we make sure it only playes on the ground contact once
						if (!didLandOnGround) {


							//now we make sure it only playes on the ground contact once
							didLandOnGround = true;

							//now we play the sounds
							BetterSoundManager.instance.PlaySoundFx (landFx);


						}


					}








					//if the player is touching the roof then we stop the velocity updward.
					//we do this to stop the player from being able to stick to roofs.
					//It was glitchy before because the player could stop the roof.
					//this stops that from happening.
					if (_controller2D.collisions.above) {
						velocity.y = 0;
					}




					// Landing ends bubble bounce mode, which restores the normal jump cut.
					if (_controller2D.collisions.below && bubbleJump == true) {

						bubbleJump = false;
					}


					//we must always add this gravity function in order to continue
					//the characters fall
					velocity.y += gravity * deltaTime; 



					//this stops the player velocity downward from speeding up infinitnately
					//we have it here so the player still feels light while in the air jumping around.
					if (velocity.y < -18f) {
						// Fall speed is capped at 18 units per second.
						velocity.y = -18;
					}


				}



				if (hitPoints <= 0) {
					velocity = Vector2.zero;

				}






				//we then move the player
				if (knockBackPlayer) {
					//we move the player the opposite way so we don't get stun locked.
					if (_controller2D.collisions.below) {
						velocity.y = 5;
						// During knockback this overrides the input velocity set above, pushing
						// away from the facing at twice moveSpeed.
						velocity.x = -transform.localScale.x * (moveSpeed * 2);

					} else {
						velocity.x = -transform.localScale.x * (moveSpeed * 2);
					}


				}

				_controller2D.Move (velocity * deltaTime);
			
				//this is used while the player is transitioning between rooms.
			} else {

				isJumping = false;


				if (!goingDown) {
					_controller2D.Move (velocity * deltaTime);
				} else {
					velocity.y = 0;
					// Gravity is zeroed here and stays zero until TransitionDone recomputes it
					// from jumpHeight and timeToJumpApex; skipping that call leaves the player
					// floating.
					gravity = 0;
				}


			}




		}

	}



	void CheckLevelBoundsZ(){
		_checkLevelBounds.StartingRoom ();

	}

	//this is used to move the players through doors. The bounds change if they hit a door. We change the camera bounds
	//and the CheckLevelBounts to limit the objects in each room.
	public void Transition(){

		// A door touched during knockback cancels the knockback motion first.
		if (TurnOnBoundsCollision) {
			velocity = Vector2.zero;
			TurnOnBoundsCollision = false;
		}

		//if the player is transitioning by using a door and is on the ground
		if ( _controller2D.collisions.below && !isTransitioning) {
			//this makes sure we can't do multiple transitions
			isTransitioning = true;
			//this puts the player in the walk animation
			anim.SetInteger("State", 1);



			//this triggers the velocity
			velocity.x = transform.localScale.x * 3;


			//if the player is transitioning by using a door and check level bounds
		} else if (_controller2D.collisions.below == false && !isTransitioning){


			//this makes sure we can't do multiple transitions
			isTransitioning = true;
			//this puts the player in the fall animation
			anim.SetInteger("State", 4);



			//this makes sure we are only moving X
			if (!goingUP && !goingDown) {
				//this triggers the velocity
				velocity.x = transform.localScale.x * 2;
				velocity.y = 0;

			}
			//this makes sure we are only moving up
			else if(goingUP){
				//this triggers the velocity
				velocity.x = 0;
				velocity.y = 5;

			}

			//this makes sure we only move down
			else if(goingDown){
				_proCamera2DRooms.AutomaticRoomActivation = true;
				//this triggers the velocity
				velocity = Vector2.zero;
			}
		}
	}

	//this is for the door trigger to kill the transition lock
	public void TransitionFinished(){
		if (isTransitioning ) {
			StartCoroutine (TransitionDone ());
		}
	}

	IEnumerator TransitionDone(){
		//we want to reset the gravity because we slow the player down if the player
		//triggers the second exit to the level. The player had zero gravity.
		gravity = -(2 * jumpHeight) / Mathf.Pow (timeToJumpApex, 2);
		goingUP = false;
		goingDown = false;


		//we set our current room to the updated value.
		//if we are at a door then we want to move faster because the player will get stuck.
		//this is because the Controller2D velocity checker thinks the player moved.
		//we also move the player through the player controller door type.
		currentRoom = _proCamera2DRooms.ComputeCurrentRoom (transform.position);

		if (!atDoor) {
			
			// Atop a door the lock is held 0.2 seconds longer so the player clears the trigger.
			yield return new WaitForSeconds (0f);
			isTransitioning = false;
		} else {
			yield return new WaitForSeconds (0.2f);
			isTransitioning = false;

		}
	}

	//this function changes the direction the player goes after they touch a door.
	public void DoorTrigger(int direction){
		//the player is going down
		if (direction == 1) {
			goingUP = false;
			goingDown = true;

		} 
		//this player is going up
		else if (direction == 2) {
			goingUP = true;
			goingDown = false;

		}
		//this makes sure the proCamera turns off when the player is in the boss room.
		else if(direction == 3 && !inBossRoom ){
			inBossRoom = true;
			_proCamera2DRooms.AutomaticRoomActivation = false;


		}
	}

	public void LevelFinished(){

	}



}
