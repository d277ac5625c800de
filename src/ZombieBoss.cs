/*
 * Runs a boss fight as one MonoBehaviour driven by Update and a set of coroutines. Start records
 * the start position, pre-spawns four inactive minions and then deactivates the boss; a call to
 * SetActive plays the intro in ActivateDelay, which sets isActive and then canAttack. While
 * active, Update floats the boss sideways with a sine bob, and a wall contact while canAttack is
 * set draws one of four attacks from a shuffle bag. Each attack coroutine owns the state flags
 * until it restores canMove, isAttacking and canAttack. All motion goes through velocity, applied
 * once per frame by Controller2D.Move.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ZombieBoss : MonoBehaviour {
    // REFF
    private SpriteRenderer _spriteRenderer;
    private BoxCollider2D _boxCollider2D;
    private SpriteTrail myTrail;

    /// <summary>
    /// Its localScale.x is the shown health fraction, from 0 for empty to 1 for full.
    /// </summary>
    private Image BossLifeBarFill;
    Controller2D _controler2D;
    Player _player;
    Animator anim;
    EnemyHealthManager _enemyHealthManager;
    private LevelFinishOrb _levelFinisheOrb;

   

    [Header ("Sound")]
    public AudioClip AppearFx;
    public AudioClip LaughFx;
    public AudioClip DeadFx;
    public AudioClip DashFx;
    public AudioClip ChargeFx;

    [Header("Prefabs")]
    public GameObject Zombie;
    public GameObject ZombieHead;
    public GameObject EnergyBall;
    public Transform firePoint;

    // MOVE VARIABLES
    public float XaxisSpeed;
    public float walkingSpeed;
    Vector3 velocity;
    private Vector3 direction;
    /// <summary>
    /// The attack number last drawn by PickNumber, 0 to 3.
    /// </summary>
    public int attackPhase;
    /// <summary>
    /// World position recorded in Start; anchor for attack spots, minion placement and the
    /// return-to-centre height.
    /// </summary>
    Vector3 StartingPosition;

     /// <summary>
     /// Phase of the floating sine bob, advanced only while not attacking; the local of the same
     /// name in MoveOverSeconds hides it there.
     /// </summary>
     private float elapsedTime;
    private float timeSinceLastCall;
    /// <summary>
    /// Angular rate and vertical speed amplitude of the sine term in Update.
    /// </summary>
    public float frequency = 20.0f;
    public float magnitude = 0.5f;
    
   
    // BOOLEANS
    bool gotHit;
    bool  isAttacking;
    bool  isActive;
    bool  canAttack;
    bool trackPlayer;
    /// <summary>
    /// While set, Update moves the boss's height back toward StartingPosition.y each frame.
    /// </summary>
    bool returnToCenter;
    /// <summary>
    /// Toggles which pair of minions AttackThree releases next.
    /// </summary>
    bool SpawnZombieHead;
    bool canMove = true;
    /// <summary>
    /// One-frame requests set by AttackState (attack2 also by AttackFour) and cleared in Update
    /// when the matching coroutine starts.
    /// </summary>
    bool attack1;
    bool attack2;
    bool attack3;
    bool attack4;
    /// <summary>
    /// Set for 1 s after a hurt frame; while set, a wall contact starts AvoidDamage.
    /// </summary>
    bool wasHit;

    /// <summary>
    /// The integers passed to the Animator's State parameter follow these values, e.g. AttackTwo
    /// uses 5, then 6, then 3.
    /// </summary>
    enum CurrentAttack
    {
        Idle = 0,
        PreAttack = 1,
        Charge = 2,
        Dash = 3,
        Appear = 4,
        PreDash = 5,
        PreDashHold = 6
    }

    List<int> randomNumbers = new List<int>(); 
    /// <summary>
    /// Pre-spawned minions: 0 and 1 are the left and right zombies, 2 and 3 the right and left
    /// heads.
    /// </summary>
    List <GameObject> SpawnedEnemies = new List<GameObject>();

    // Use this for initialization
    void Awake () 
    {
        // In boss rush no orb is looked up, so _levelFinisheOrb stays null and OnDisable skips
        // showing it; otherwise the orb is hidden here and shown when the boss dies.
        if (!SavedGameData.instance.IsBossRush)
        {
            _levelFinisheOrb = FindObjectOfType<LevelFinishOrb>();
            _levelFinisheOrb.enabled = true;
            _levelFinisheOrb.gameObject.SetActive(false);
        }
       
        myTrail = GetComponent<SpriteTrail>();
        // The trail stays off except during AttackTwo's dash.
        myTrail.DisableTrail();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // Eight pooled energy balls; AttackOne fires four per volley, each handed back after 4 s.
        PoolManager.instance.CreatePool(EnergyBall, 8);
        _controler2D = GetComponent<Controller2D>();
        _player = FindObjectOfType<Player>();
        anim = this.gameObject.GetComponent<Animator>();
		_enemyHealthManager = GetComponent<EnemyHealthManager> ();
	}


    void Start()
    {
        StartingPosition = transform.position;
        
		// Indices 0 and 1 are zombies 6 units left (scale -1) and right (scale 1) of the boss and
		// 1 unit below it, kept inactive until AttackThree.
		for (int i = 0; i < 2; i++) 
        {
            Vector3 spawnPoint = Vector3.zero;
            float spawnScale = 0;

            if(i == 0)
            {
                spawnScale = -1;
                spawnPoint = new Vector3(transform.position.x - 6, transform.position.y - 1, 0); 
            }
            else
            {
                spawnScale = 1;
                spawnPoint = new Vector3(transform.position.x + 6, transform.position.y - 1, 0);
            }

            GameObject go =  Instantiate(Zombie, spawnPoint, Quaternion.identity);
            go.transform.localScale = new Vector3(spawnScale, 1, 1);
            go.SetActive(false);
            SpawnedEnemies.Add(go);
        }

        // Heads sit 2 units above; i = 3 is added first at +6 and i = 4 at -6, so index 2 is the
        // right head and index 3 the left one, matching the sides AttackThree uses.
        for (int i = 3; i < 5; i++) 
        {
            Vector3 spawnPoint = Vector3.zero;
            if(i == 4)
            {
                spawnPoint = new Vector3(transform.position.x - 6, transform.position.y + 2, 0);
            }
            else
            {
                spawnPoint = new Vector3(transform.position.x + 6, transform.position.y + 2, 0);
            }
            GameObject go =  Instantiate(ZombieHead, spawnPoint, Quaternion.identity);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.SetActive(false);
            SpawnedEnemies.Add(go);
        }  

        walkingSpeed = XaxisSpeed;

        // The bar fill is found by a different tag in boss rush; either way it starts empty, with
        // its parent hidden until ActivateDelay.
        if (!SavedGameData.instance.IsBossRush)
        {
            BossLifeBarFill = GameObject.FindGameObjectWithTag("BossLifeBarFill").GetComponent<Image>();
            BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
            BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            BossLifeBarFill = GameObject.FindGameObjectWithTag("zombieLife").GetComponent<Image>();
            BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
            BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        }
      
        MainGameManager.instance.AddEnemyToList(this.gameObject);
        // Deactivating here also runs OnDisable once, which resets the flags and releases player
        // movement before the fight begins.
        this.gameObject.SetActive(false);
    }

      /// <summary>
      /// Grows the bar's x scale by deltaTime per frame, so it fills in about one second; the loop
      /// ends on the first value at or above 1.
      /// </summary>
      IEnumerator FillHealthBar () 
        {
            float lerpValue = 0;
            while (lerpValue < 1)
            {
                lerpValue += 1 * Time.deltaTime;
                BossLifeBarFill.rectTransform.localScale = new Vector3(lerpValue, 1, 1);
                yield return new WaitForEndOfFrame();
            }
        }

    private void UpdateHealthBar()
        {
            // The bar's x scale is the health fraction, e.g. 30 of 60 gives 0.5.
            float newHealth = _enemyHealthManager.CurrentenemyHealth / _enemyHealthManager.enemyHealth;
            BossLifeBarFill.rectTransform.localScale = new Vector3(newHealth, 1, 1);
        }

  
    /// <summary>
    /// The active argument is not read; whenever an Animator is present, the call starts the intro
    /// in ActivateDelay.
    /// </summary>
    void SetActive (bool active)
    {
		if (anim!= null)
		{
            StartCoroutine(ActivateDelay());
		}
    }

    void OnEnable()
    {
        // OnDisable clears canMove, so re-enabling restores it; attacking still waits for
        // ActivateDelay to set isActive and canAttack.
        canMove = true;
    }

    private void OnDisable()
    {
        _player.DisablePlayerMovement = false;
        SavedGameData.instance.bossIsActive = false;

        // Only a dead boss hides its minions and reveals the level finish orb; a plain
        // deactivation, such as the one in Start, skips this.
        if (_enemyHealthManager.CurrentenemyHealth <= 0) 
        {
            Zombie.SetActive(false);
            ZombieHead.SetActive(false);
            foreach (GameObject go in SpawnedEnemies) 
            {
               go.SetActive(false);
            }

            if (_levelFinisheOrb != null)
            {
                _levelFinisheOrb.gameObject.SetActive(true);
            }
        }
        // Stopping every coroutine cancels any attack midway, so the flags below are reset by hand
        // to the idle, inactive state.
        StopAllCoroutines();
        attackPhase = 0;
        isActive = false;
        anim.SetInteger("State", 0);
        isAttacking = false;
        canMove = false;
        canAttack = false;
    }


    /// <summary>
    /// Under Update's velocity rule a localScale.x of 1 moves the boss left and -1 moves it right,
    /// so this turns it toward the player; an equal x leaves the scale as it is.
    /// </summary>
    void FacePlayer()
    {
        if (_player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        } 
        else if (_player.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// Turns toward the player only when currently facing away; it compares the scale with exactly
    /// 1 or -1, so any other scale is left unchanged.
    /// </summary>
    void WasHit ()
    {
        if (transform.localScale.x == -1) 
        {
            if (_player.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        } 
        else if (transform.localScale.x == 1) 
        {
            if (_player.transform.position.x < transform.position.x)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
    }

	/// <summary>
	/// Intro timeline: the player is frozen and bossIsActive set at once; the laugh and health bar
	/// fill come after 1 s; the player is released and Update enabled at 1.6 s; the first attack is
	/// allowed at 2.6 s.
	/// </summary>
	IEnumerator ActivateDelay ()
	{
		anim.SetInteger("State", 0);
		_player.DisablePlayerMovement = true;
        _player.GodMode = false;
		SavedGameData.instance.bossIsActive = true;
		yield return new WaitForSeconds (1);
        BetterSoundManager.instance.PlaySoundFx (LaughFx);
        anim.SetInteger("State", 1);
        BossLifeBarFill.transform.parent.gameObject.SetActive(true);
        StartCoroutine (FillHealthBar ());
        yield return new WaitForSeconds (0.6f);
        _player.DisablePlayerMovement = false;
        anim.SetInteger("State", 0);
		isActive = true;
        yield return new WaitForSeconds (1);
		canAttack = true;
	}
    /// <summary>
    /// Doubles walkingSpeed for 0.2 s, then clears gotHit 0.4 s after the speed is restored.
    /// </summary>
    IEnumerator GotHitCoolDown ()
    {
        walkingSpeed = XaxisSpeed * 2;
        yield return new WaitForSeconds (0.2f);
        walkingSpeed = XaxisSpeed;
        yield return new WaitForSeconds (0.4f);
        gotHit = false;
    }

    /// <summary>
    /// Only sets a request flag, which Update turns into the matching coroutine; numbers outside 0
    /// to 3 do nothing.
    /// </summary>
    void AttackState (int attackNumber)
    {
        switch (attackNumber)
        {
            case 0:
                attack1 = true;
                break;
            
            case 1:
                attack2 = true;
                break; 

            case 2:
                attack3 = true;
                break;

            case 3:
                attack4 = true;
                break;
            
            default:
                break; 
        }
    }

    /// <summary>
    /// Volley attack: the boss glides 3 units above its start over 1 s while the 1.3 s pre-attack
    /// and charge animations play, so it is in place before the first shot.
    /// </summary>
    IEnumerator AttackOne ()
    {
        BetterSoundManager.instance.PlaySoundFx (LaughFx);
        StartCoroutine(MoveOverSeconds(this.gameObject, new Vector3 (StartingPosition.x, StartingPosition.y + 3, 0), 1));
        canMove = false;
        velocity = Vector2.zero;
        FacePlayer();
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds (0.3f);
        BetterSoundManager.instance.PlaySoundFx (ChargeFx);
        anim.SetInteger("State", 2);
        yield return new WaitForSeconds (1f);
        // Shots leave 0, 0.6, 1.2 and 1.8 s after the charge, each on its own coroutine; the 1.8 s
        // wait below ends as the last one fires.
        for (int i = 0; i < 4; i++) 
        {
            float wait = i * 0.6f;
            StartCoroutine (FireProjectile (wait));
        }

        yield return new WaitForSeconds (1.8f);
        // For 0.9 s Update pulls the height back to the start y; canAttack returns 0.9 s after
        // movement resumes.
        returnToCenter = true;
        anim.SetInteger("State", 0);
        yield return new WaitForSeconds (0.9f);
        returnToCenter = false;
        isAttacking = false;
        canMove = true;
        yield return new WaitForSeconds (0.9f);
        canAttack = true;
    } 


    /// <summary>
    /// After the delay, takes an energy ball from the pool at the fire point with the boss's
    /// rotation, and hands it back 4 s later.
    /// </summary>
    IEnumerator FireProjectile (float delay)
    {
        yield return new WaitForSeconds(delay);

        PoolManager.instance.ReuseObject(EnergyBall, firePoint.position, transform.rotation, 1f);
        yield return new WaitForSeconds(4);
        PoolManager.instance.DeactivateObject(EnergyBall, firePoint.position, transform.rotation, 1f);
    }

    /// <summary>
    /// Dash attack: during the 1.3 s wind-up, x velocity stays 0 while trackPlayer matches the
    /// player's height; the dash direction comes from FacePlayer at the start.
    /// </summary>
    IEnumerator AttackTwo ()
    {
        BetterSoundManager.instance.PlaySoundFx (LaughFx);
        velocity = Vector2.zero;
        canMove = false;
        trackPlayer = true;
        FacePlayer();
        anim.SetInteger("State", 5);
        yield return new WaitForSeconds (0.3f);
        anim.SetInteger("State", 6);
        BetterSoundManager.instance.PlaySoundFx (LaughFx);
        yield return new WaitForSeconds (1f);
        BetterSoundManager.instance.PlaySoundFx (DashFx);
        trackPlayer = false;
        canMove = true;
        myTrail.EnableTrail();
        // Four times the base speed for 0.4 s, e.g. XaxisSpeed 3 gives 12 units per second and
        // about 4.8 units of travel.
        walkingSpeed = XaxisSpeed * 4;
        anim.SetInteger("State", 3);
        yield return new WaitForSeconds (0.4f);
        returnToCenter = true;
        // Zeroing velocity with canMove off ends the dash at once; walkingSpeed is restored only
        // 0.9 s later, after the height has been pulled back.
        velocity = Vector2.zero;
        canMove = false;
        myTrail.DisableTrail();
        anim.SetInteger("State", 0);
        yield return new WaitForSeconds (0.9f);
        returnToCenter = false;
        walkingSpeed = XaxisSpeed;
        isAttacking = false;
        canMove = true;
        yield return new WaitForSeconds (1.5f);
        canAttack = true;
    }

    /// <summary>
    /// Summon attack: the same rise and charge as AttackOne, but it releases minions instead of
    /// firing.
    /// </summary>
    IEnumerator AttackThree ()
    {
        StartCoroutine (MoveOverSeconds(this.gameObject, new Vector3 (StartingPosition.x, StartingPosition.y + 3, 0), 1));
        canMove = false;
        velocity = Vector2.zero;
        FacePlayer();
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds (0.3f);
        BetterSoundManager.instance.PlaySoundFx (ChargeFx);
        anim.SetInteger("State", 2);
        yield return new WaitForSeconds (1f);
        // SpawnZombieHead alternates between calls: the first run releases the two zombies, the
        // next the two heads, and so on.
        if (!SpawnZombieHead) 
        {
            SpawnZombieHead = true;
            for (int i = 0; i < 2; i++) 
            {
                GameObject go = SpawnedEnemies[i];
                if (i == 0)
                {
                    // Minions sit 7.5 units either side of the start and keep their own height,
                    // which the zombies nudge up by 0.1 each time they are reused.
                    go.transform.position = new Vector3 (StartingPosition.x - 7.5f, go.transform.position.y + 0.1f, 0);
                } 
                else
                {
                    go.transform.position = new Vector3 (StartingPosition.x + 7.5f, go.transform.position.y + 0.1f, 0);
                }
                go.SetActive(true);
            }
        }
        else 
        {
            SpawnZombieHead = false;
            for (int i = 2; i < 4; i++) 
            {
                GameObject go = SpawnedEnemies[i];
                if (i == 3)
                {
                    go.transform.position = new Vector3 (StartingPosition.x - 7.5f, go.transform.position.y, 0);
                }
                else
                {
                    go.transform.position = new Vector3 (StartingPosition.x + 7.5f, go.transform.position.y, 0);
                }
                // SetActive(true) on an object that is already active does not call OnEnable
                // again, so a head still alive does not replay its appearance.
                go.SetActive(true);
            }
        }

        yield return new WaitForSeconds (0.5f);
        returnToCenter = true;
        yield return new WaitForSeconds (1);
        anim.SetInteger("State", 0);
        returnToCenter = false;
        yield return new WaitForSeconds (0.3f);
        isAttacking = false;
        canMove = true;
        yield return new WaitForSeconds (1.5f);
        canAttack = true;
    }

    /// <summary>
    /// Teleport attack: the boss hides its sprite and collider, jumps 7 units to the player's side
    /// of its start, reappears facing the player, and then requests AttackTwo, so a dash always
    /// follows.
    /// </summary>
    IEnumerator AttackFour ()
    {
        canMove = false;
        velocity = Vector2.zero;
        BetterSoundManager.instance.PlaySoundFx (AppearFx);
        anim.SetInteger("State", 4);
        yield return new WaitForSeconds (0.2f);
        _spriteRenderer.enabled = false;
        _boxCollider2D.enabled = false;
        anim.SetInteger("State", 0);

        if (_player.transform.position.x < transform.position.x)
        {
            // Random.Range with ints excludes the upper bound, so 1 to 199 holds 99 even values of
            // 199 and the high spot (start y + 3) is chosen slightly under half the time. If the
            // player's x equals the boss's, neither branch runs and the boss reappears where it
            // was.
            int randomInt = Random.Range (1, 200);
            if (randomInt % 2 == 0) 
            {
                Vector3 position = new Vector3(StartingPosition.x - 7, StartingPosition.y + 3, 0);
                transform.position = position;
            } else 
            {
                Vector3 position = new Vector3(StartingPosition.x - 7, StartingPosition.y, 0);
                transform.position = position;
            }
        }

        else if (_player.transform.position.x > transform.position.x)
        {
            int randomInt = Random.Range (1, 200);
            if (randomInt % 2 == 0) 
            {
                Vector3 position = new Vector3(StartingPosition.x + 7, StartingPosition.y + 3, 0);
                transform.position = position;
            } 
            else 
            {
                Vector3 position = new Vector3(StartingPosition.x + 7, StartingPosition.y, 0);
                transform.position = position;
            }
        }

        yield return new WaitForSeconds (0.5f);
        FacePlayer();
        _boxCollider2D.enabled = true;
        _spriteRenderer.enabled = true;
        anim.SetInteger("State", 4);
        BetterSoundManager.instance.PlaySoundFx (AppearFx);
        yield return new WaitForSeconds (0.2f);
        // AttackFour never restores isAttacking, canMove or canAttack itself; the chained
        // AttackTwo does that when it ends.
        attack2 = true;
    }

    /// <summary>
    /// Dodge, started from Update when the boss touches a wall within 1 s of being hurt. It
    /// vanishes and reappears 4 units above its start, and it sets isAttacking at once so Update
    /// does not start it again next frame.
    /// </summary>
    IEnumerator AvoidDamage ()
    {
        isAttacking = true;
        canAttack = false;
        canMove = false;
        velocity = Vector2.zero;
        BetterSoundManager.instance.PlaySoundFx (AppearFx);
        anim.SetInteger("State", 4);
        yield return new WaitForSeconds (0.2f);
        _spriteRenderer.enabled = false;
        _boxCollider2D.enabled = false;
        anim.SetInteger("State", 0);
        Vector3 newPos = new Vector3(StartingPosition.x, StartingPosition.y + 4, 0);
        print ("newPos" + newPos);
        transform.localPosition = newPos;

        yield return new WaitForSeconds (0.5f);
        FacePlayer();
        _spriteRenderer.enabled = true;
        anim.SetInteger("State", 4);
        BetterSoundManager.instance.PlaySoundFx (AppearFx);
        yield return new WaitForSeconds (0.2f);
        returnToCenter = true;
        // The collider returns 0.2 s after the sprite, so the boss is seen before it can be hit.
        _boxCollider2D.enabled = true;
        anim.SetInteger("State", 0);
        yield return new WaitForSeconds (0.8f);
        // wasHit is cleared here because the StopAllCoroutines that started this dodge also
        // stopped WasHitCoolDown.
        wasHit = false;
        returnToCenter = false;
        canAttack = true;
        isAttacking = false;
        canMove = true;
    }

    /// <summary>
    /// Linear glide from the current position to end with t = elapsed/seconds, e.g. with seconds 1
    /// it is a quarter of the way at 0.25 s; the last line snaps exactly to end. A seconds of 0 or
    /// less skips the loop and jumps straight there.
    /// </summary>
    public IEnumerator MoveOverSeconds (GameObject objectToMove, Vector3 end, float seconds)
    {
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        while (elapsedTime < seconds) 
        {
            // It writes this component's own transform and reads only the start from objectToMove;
            // every caller here passes this.gameObject, so both are the same.
            transform.position = Vector3.Lerp (startingPos, end, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }
        transform.position = end;
    }

    /// <summary>
    /// Shuffle bag that draws 0 to maxNum - 1 without repeats and refills only once empty, so a new
    /// maxNum takes effect only at a refill. E.g. with maxNum 4 and the bag [0,1,2,3], index 2
    /// returns 2 and leaves [0,1,3]; four draws give every attack once. maxNum must be above 0, or
    /// the empty list is indexed.
    /// </summary>
    int PickNumber (int maxNum) 
    {
        // Add numeros to the List<int>
        if (randomNumbers.Count <= 0) 
        {
            randomNumbers.Clear();
            for (int i = 0; i < maxNum; i++)
            randomNumbers.Add(i);
        }
    
        // Pick random number from the list
        var randomIndex = Random.Range (0, randomNumbers.Count);
    
        // Return the random number from the list
        var randomNumber = randomNumbers[randomIndex];
    
        // Remove number way so we don't pick it again
        randomNumbers.RemoveAt (randomIndex);
    
        return randomNumber;
    }

    /// <summary>
    /// Keeps wasHit set for 1 s after a hurt frame; while it is set, a wall contact in Update
    /// triggers AvoidDamage.
    /// </summary>
    IEnumerator WasHitCoolDown ()
    {
        yield return new WaitForSeconds (1);
        wasHit = false;
    }

    void Update() 
    {
        // Nothing moves or attacks while paused or before ActivateDelay sets isActive.
        if (!PauseManager.instance.gameIsPaused && isActive) 
        {
            float myDeltaTime = Time.deltaTime;

            if (_enemyHealthManager.isHurt)
            {
                UpdateHealthBar();
                // The wasHit check means a run of hurt frames starts only one cool-down timer.
                if (!wasHit)
                {
                    wasHit = true;
                    StartCoroutine (WasHitCoolDown());
                }

                // The opposite of FacePlayer: a hurt boss that is not attacking turns so its float
                // movement carries it away from the player.
                if (!isAttacking)
                {
                    if (_player.transform.position.x < transform.position.x)
                    {
                        transform.localScale = new Vector3 (-1,transform.localScale.y, transform.localScale.z);
                    } 
                    else 
                    {
                        transform.localScale = new Vector3 (1,transform.localScale.y, transform.localScale.z);
                    }
                        
                }
            }


            // An attack starts only while canAttack is set and the boss is touching a side wall.
            if (canAttack) 
            {
                if (_controler2D.collisions.right) 
                {
                    canAttack = false;
                    isAttacking = true;
                    velocity = Vector2.zero;
                    // A right-wall contact sets scale 1, which moves the boss left; a left-wall
                    // contact negates the scale, turning a left-moving boss (1) into -1 so it
                    // heads right.
                    transform.localScale = new Vector3 (1,transform.localScale.y, transform.localScale.z);
                    
                }
                else if (_controler2D.collisions.left)
                {
                    canAttack = false;
                    isAttacking = true;
                    velocity = Vector2.zero;
                    transform.localScale = new Vector3 (-transform.localScale.x,transform.localScale.y, transform.localScale.z);
                }

                if (isAttacking) 
                {
                    // Exactly one of attack1 to attack4 is set here and consumed further down in
                    // this same frame.
                    attackPhase = PickNumber (4);
                    AttackState(attackPhase);
                }
            }

            // FLOATS AROUND THE ARENA 
            if (!isAttacking) 
            {
                // While floating, the same wall turn-around applies without starting an attack.
                if (_controler2D.collisions.right) 
                {
                    velocity.x = 0;
                    transform.localScale = new Vector3 (1,transform.localScale.y, transform.localScale.z);
                } 
                else if (_controler2D.collisions.left)
                {
                    velocity.x = 0;
                    transform.localScale = new Vector3 (-transform.localScale.x,transform.localScale.y, transform.localScale.z);
                }

                // The phase advances 0.005 per 0.018 s, so with frequency 20 one bob lasts about
                // 1.1 s. With magnitude 0.5 the vertical velocity peaks at 0.5.
                elapsedTime += 0.005f * myDeltaTime / 0.018f;
                float newY = transform.up.y * Mathf.Sin (elapsedTime * frequency) * magnitude;
                velocity.y = newY;

                if (_controler2D.collisions.right || _controler2D.collisions.left) 
                {
                    // Only the first such frame starts the dodge, since AvoidDamage sets
                    // isAttacking before its first yield and this block is then skipped.
                    if (wasHit) 
                    {
                        StopAllCoroutines ();
                        StartCoroutine (AvoidDamage());
                    }
                }
            }

            // Horizontal speed follows facing: scale 1 with walkingSpeed 3 gives -3, moving left.
            // Attacks clear canMove to hold x at zero.
            if (canMove)
                velocity.x = transform.localScale.x * -walkingSpeed;

            // ATTACK STATES
            if (trackPlayer) 
            {
                // Only the y of the normalized direction is used, at twice walkingSpeed, e.g. a
                // player straight above with speed 3 gives 6 upward.
                direction = ((Vector2)(_player.transform.position - transform.position)).normalized;
                velocity.y = direction.y * (walkingSpeed * 2);
            }

            // The else-if chain starts at most one attack per frame; a flag left set waits for a
            // later frame.
            if (attack1) 
            {
                attack1 = false;
                StartCoroutine (AttackOne());
            }
            else if (attack2) 
            {
                attack2 = false;
                StartCoroutine (AttackTwo());
            }
            else if (attack3) 
            {
                attack3 = false;
                StartCoroutine (AttackThree());
            }
            else if (attack4) 
            {
                attack4 = false;
                StartCoroutine (AttackFour());
            }

            // Only the height returns to the start y, at 7 units per second.
            if (returnToCenter) 
            {
                transform.position = Vector3.MoveTowards (transform.position, new Vector2(transform.position.x, StartingPosition.y), 7 * myDeltaTime);
            }

            // velocity is in units per second and is scaled by the frame time into this frame's
            // displacement, applied after any direct height change from returnToCenter above.
            _controler2D.Move (velocity*myDeltaTime, false);
        }
    }
}
