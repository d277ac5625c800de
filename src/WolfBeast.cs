/*
 * Runs a boss enemy through a Controller2D. Awake and Start gather components, work out gravity
 * and the life bar, register with MainGameManager and then switch the object off. Each later
 * enable replays the intro (ActivateDelay), which locks the player, howls, fills the life bar and
 * finally sets isActive. While active and unpaused, Update walks the boss, flips it at walls,
 * applies gravity and, once the grounded player is within 5 units, starts one of three attack
 * coroutines. Those coroutines steer the boss only through flags Update reads, and give control
 * back by clearing isAttacking and, after attackDelay, restoring canAttack.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WolfBeast : MonoBehaviour
{
    /// <summary>
    /// Each value is sent to the Animator as the integer State parameter, so reordering the members
    /// changes the numbers the animator receives.
    /// </summary>
    private enum CurrentAttack
    {
        Idle,
        Walk,
        Jump,
        Attack,
        Cling,
        Howl,
        Fall,
        HowlHold,
        PreAttack

    }

    private Image BossLifeBarFill;

    /// <summary>
    /// Seconds each attack waits after handing movement back before canAttack lets Update choose
    /// the next attack.
    /// </summary>
    private float attackDelay = 2;

    public AudioClip HowlFx,SmashFx,LaughFx,DeadFx,SlashFx;   

    public GameObject Projectile;

    public LevelFinishOrb _levelFinisheOrb;

    public BoxCollider2D attackTrigger;

    private ProCamera2DShake _proCamera2DShake;

    public float XaxisSpeed;

    /// <summary>
    /// Pool of attack numbers drawn by PickNumber. Entries are removed as they are picked, and the
    /// list is refilled once one or none is left.
    /// </summary>
    private List<int> randomNumbers = new List<int>();

    public float walkingSpeed;

    /// <summary>
    /// Velocity in units per second. Update and the attack coroutines both write it, and Update
    /// scales it by deltaTime before Controller2D.Move.
    /// </summary>
    private Vector3 velocity;

    /// <summary>
    /// Aim vector set by the player-tracking step in Update; the attack coroutines reset it to zero
    /// when they finish.
    /// </summary>
    private Vector3 direction;

    private SpriteTrail myTrail;

    private bool canAttack = true;

    private bool canMove = true;
    
    private Controller2D _controler2D;

    private Player _player;

    private Animator anim;

    private EnemyHealthManager _enemyHealthManager;

    private bool isAttacking = false;

    public float timeToJumpApex = 0.5f;

    public float GravityForce = 3f;

    private float gravity;

    private float distance;

    private bool isActive = false;

    /// <summary>
    /// One-shot request: when it is set, the next Update aims velocity at a point near the player
    /// and then clears the flag.
    /// </summary>
    private bool trackPlayer = false;

    /// <summary>
    /// While true, Update zeroes velocity every frame and skips gravity, which pins the boss to a
    /// wall.
    /// </summary>
    private bool onWall = false;

    /// <summary>
    /// While true, Update neither adds gravity nor overwrites velocity.x, so a dash aimed through
    /// trackPlayer keeps a straight line.
    /// </summary>
    private bool didDash = false;

    private bool attack1 = false, attack2 = false, attack3 = false, attack4 = false;

    private bool hurtChangeDirection = false;

    public float timeThreshold = 100;

    private bool updateLastHit = false;

    /// <summary>
    /// Set on a hit and cleared by WasHitCoolDown one second later. While it is true, grounded
    /// walking keeps its vertical speed, and touching a wall makes the boss leap away from it.
    /// </summary>
    private bool wasHit = false;

    private int attackPhase;

    /// <summary>
    /// Start time of the current DamageOverTime window; hitCount below holds the hits counted
    /// inside that window.
    /// </summary>
    public float lastHit;

    public int hitCount = 0;


    void Awake()
    {       
        myTrail = GetComponent<SpriteTrail>();

        myTrail.DisableTrail();
            
        _proCamera2DShake = GetComponent<ProCamera2DShake>();

            

        if (SavedGameData.instance != null)
        {
            if (!SavedGameData.instance.IsBossRush)
            {
                // Outside boss rush the level-finish orb is found and hidden here. OnDisable shows
                // it again once health reaches zero.
                _levelFinisheOrb = FindObjectOfType<LevelFinishOrb>();
                _levelFinisheOrb.enabled = true;
                _levelFinisheOrb.gameObject.SetActive(false);

            }

        }

        // Initialize components
        _controler2D = GetComponent<Controller2D>();

        _player = FindObjectOfType<Player>();

        anim = gameObject.GetComponent<Animator>();

        _enemyHealthManager = GetComponent<EnemyHealthManager>();

        // Ten pooled copies of Projectile supply the shots fired during AttackThree.
        PoolManager.instance.CreatePool(Projectile, 10);
      
    }

    void Start()
    {                 
        walkingSpeed = XaxisSpeed;

        // Gravity from a jump rule: with GravityForce 3 and timeToJumpApex 0.5 this is -2*3/0.25 =
        // -24 units per second squared. It is added to velocity.y on every frame the boss is
        // neither clinging nor dashing.
        gravity = (-2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);

        if (SavedGameData.instance != null)
        {
            if (!SavedGameData.instance.IsBossRush)
            {
                // Boss rush uses a different bar, found by the wolfLife tag. Either bar starts at
                // zero width with its parent hidden, until the intro shows and fills it.
                BossLifeBarFill = GameObject.FindGameObjectWithTag("BossLifeBarFill").GetComponent<Image>();

                BossLifeBarFill.rectTransform.localScale = new Vector3(0f, 1f, 1f);

                BossLifeBarFill.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                BossLifeBarFill = GameObject.FindGameObjectWithTag("wolfLife").GetComponent<Image>();

                BossLifeBarFill.rectTransform.localScale = new Vector3(0f, 1f, 1f);

                BossLifeBarFill.transform.parent.gameObject.SetActive(false);

            }

        }
        
        MainGameManager.instance.AddEnemyToList(this.gameObject);

        // Unity runs OnEnable before Start, so the intro that OnEnable began is cut short here.
        // Disabling calls OnDisable, which stops all coroutines and undoes the player lock and the
        // bossIsActive flag that the intro set before its first wait. The boss then stays inactive
        // until it is enabled again.
        gameObject.SetActive(false);
              
        
    }

   

    /// <summary>
    /// Grows the bar's x scale from 0 by deltaTime each frame, so the bar fills in about one
    /// second; the last step can land slightly above 1.
    /// </summary>
    IEnumerator FillHealthBar()
    {
        float progress = 0f;
        while (progress < 1f)
        {
            progress += 1f * Time.deltaTime;

            BossLifeBarFill.rectTransform.localScale = new Vector3(progress, 1f, 1f);

            yield return new WaitForEndOfFrame();
        }
    }



    /// <summary>
    /// Intro sequence lasting about four seconds of waits. The player is locked while the boss
    /// idles, howls, and holds the howl as the life bar appears and fills. The player is then
    /// freed, and only after a final half second does isActive let Update run the fight.
    /// </summary>
    IEnumerator ActivateDelay()
    {
        // Wait for boss roar to start
        anim.SetInteger("State", (int)CurrentAttack.Idle);
        _player.DisablePlayerMovement = true;

        _player.GodMode = false;

        
        if (SavedGameData.instance != null)
        {
            SavedGameData.instance.bossIsActive = true;
        }

        yield return new WaitForSeconds(1f);

        BetterSoundManager.instance.PlaySoundFx(HowlFx);

        anim.SetInteger("State",(int)CurrentAttack.Howl);

        yield return new WaitForSeconds(0.5f);

        anim.SetInteger("State",(int)CurrentAttack.HowlHold);

        BossLifeBarFill.transform.parent.gameObject.SetActive(true);

        StartCoroutine(FillHealthBar());

        yield return new WaitForSeconds(2f);

        _player.DisablePlayerMovement = false;

        anim.SetInteger("State", (int)CurrentAttack.Idle);

        yield return new WaitForSeconds(0.5f);

        isActive = true;

        canMove = true;

        

        canAttack = true;
        


    }

    /// <summary>
    /// Uses the ratio of current health to full health as the bar's x scale. Update calls this on
    /// frames where the health manager reports the boss hurt.
    /// </summary>
    void UpdateHealthBar()
    {
        float healthFraction = _enemyHealthManager.CurrentenemyHealth / _enemyHealthManager.enemyHealth;

        BossLifeBarFill.rectTransform.localScale = new Vector3(healthFraction, 1f, 1f);
    }

    /// <summary>
    /// Starts the intro sequence only when an Animator was found, since ActivateDelay drives the
    /// Animator.
    /// </summary>
    void SetActive(bool active)
    {
        if(anim != null)
        {
            StartCoroutine(ActivateDelay());
        }

      

    }

    /// <summary>
    /// Every enable restores movement and replays the intro. isActive and canAttack stay false, as
    /// OnDisable left them, until the intro sets them at its end.
    /// </summary>
    void OnEnable()
    {
        canMove = true;
        StartCoroutine(ActivateDelay());
    }

    private void OnDisable()
    {
        _player.DisablePlayerMovement = false;

        

        if(SavedGameData.instance != null)
        {
            SavedGameData.instance.bossIsActive = false;
        }

        // The finish orb appears only when the boss was disabled with no health left, outside boss
        // rush or with no saved data, and only if Awake found an orb.
        if(_enemyHealthManager.CurrentenemyHealth <= 0 && (SavedGameData.instance == null || SavedGameData.instance.IsBossRush == false) && _levelFinisheOrb !=  null)
        {
            _levelFinisheOrb.gameObject.SetActive(true);
        }

        // Stopping coroutines here means an attack or intro in progress never resumes on the next
        // enable. The resets below return the boss to idle, so each new intro starts from the same
        // state.
        StopAllCoroutines();
        attackPhase = 0;
        isActive = false;
        anim.SetInteger("State", (int)CurrentAttack.Idle);
        isAttacking = false;


        canMove = false;

        canAttack = false;

    }

    /// <summary>
    /// A scale x of 1 faces a player on the left, because Update moves the boss at -scale.x *
    /// walkingSpeed. Equal x positions leave the scale unchanged.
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
    /// Raises the flag for the numbered attack so AttackToExicute can consume it; any number
    /// outside 1 to 4 is ignored.
    /// </summary>
    void AttackState(int attackNumber)
    {
        switch (attackNumber)
        {
            case 1:
                attack1 = true;
                break;

            case 2:
                attack2 = true;
                break;

            case 3:
                attack3 = true;
                break;

            case 4:
                attack4 = true;
                break;


            default:

                break;
        }
    }


    /// <summary>
    /// Camera shake plus the smash sound, played on each wall or ground impact during the attacks.
    /// </summary>
    void ShakeTheScreen()
    {
        _proCamera2DShake.Shake(0);

        BetterSoundManager.instance.PlaySoundFx(SmashFx);
    }


    /// <summary>
    /// Three charge rounds. After a wind-up, canMove lets Update push the boss along its facing at
    /// four times XaxisSpeed until a side collision, and the middle round (i == 1) also jumps at 14
    /// upward. Each impact stops motion, shakes the screen and turns the boss back toward the
    /// player before the next round.
    /// </summary>
    IEnumerator AttackOne()
    {


        for (int i =0; i < 3; i++)
        {


            // two spike ball drops
            anim.SetInteger("State", (int)CurrentAttack.PreAttack);

            yield return new WaitForSeconds(0.3f);

            anim.SetInteger("State", (int)CurrentAttack.Fall);

            yield return new WaitForSeconds(0.6f);

            myTrail.EnableTrail();

            anim.SetInteger("State", (int)CurrentAttack.Attack);
            yield return new WaitForSeconds(0.1f);

            BetterSoundManager.instance.PlaySoundFx(SlashFx);

            walkingSpeed = XaxisSpeed * 4;

            if  (i ==  1)
            {
                velocity.y = 14f;
            }            

            canMove = true;

            // Update keeps moving the boss while this waits. isAttacking stops Update's own wall
            // flip, so the charge ends at the first side contact.
            while(!_controler2D.collisions.left && !_controler2D.collisions.right )
            {
                yield return new WaitForEndOfFrame();
            }
          
            walkingSpeed = XaxisSpeed ;

            trackPlayer = false;

            canMove = false;

            velocity = Vector2.zero;

            ShakeTheScreen();

            myTrail.DisableTrail();

            yield return new WaitForSeconds(0.5f);            

            // Only when the player is to the right does the boss step 0.8 units toward them before
            // turning to face them.
            if (transform.position.x < _player.transform.position.x)
            {
                transform.position = new Vector3(transform.position.x + 0.8f, transform.position.y, transform.position.z);
            }

            

            anim.SetInteger("State", (int)CurrentAttack.Idle);

            FacePlayer();

            direction = Vector2.zero;

            yield return new WaitForSeconds(0.5f);




        }

      

        yield return new WaitForSeconds(0.5f);

        anim.SetInteger("State", (int)CurrentAttack.Idle);

        direction = Vector2.zero;

        yield return new WaitForSeconds(0.5f);       

        isAttacking = false;

        canMove = true;

        yield return new WaitForSeconds(attackDelay);

        canAttack = true;

    }

    /// <summary>
    /// Three wall-leap rounds. Each jumps at 24 upward and four times speed until a side wall,
    /// clings there facing away from it, then makes a straight dash aimed near the player through
    /// trackPlayer. The dash ends on a wall, where the boss clings again, or on the ground.
    /// </summary>
    IEnumerator AttackTwo()

    {

        
       for (int i = 0; i < 3; i++)
        {
            FacePlayer();

            myTrail.EnableTrail();

           // Dash on to the wall from a distance
            anim.SetInteger("State", (int)CurrentAttack.PreAttack);
            yield return new WaitForSeconds(0.3f);

            anim.SetInteger("State", (int)CurrentAttack.Fall);
            yield return new WaitForSeconds(0.5f);

            canMove = true;

            anim.SetInteger("State", (int)CurrentAttack.Attack);
            BetterSoundManager.instance.PlaySoundFx(SlashFx);

            // JUMP
            velocity.y = 24f;

            walkingSpeed = XaxisSpeed * 4;

            // Attack Animation
            anim.SetInteger("State", (int)CurrentAttack.Attack);

            // Keep moving until right collision hits
            while (!_controler2D.collisions.left && !_controler2D.collisions.right)
            {
                yield return new WaitForEndOfFrame();
            }

            canMove = false;

            // Change state to cling on to wall
            if (_controler2D.collisions.right)
            {
                // Facing is set away from the wall just hit: a right-side wall gives scale 1,
                // which Update turns into leftward motion.
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);

            }
            else if (_controler2D.collisions.left)
            {
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            }

            anim.SetInteger("State", (int)CurrentAttack.Cling);


            // Remain on the wall

            velocity.x = 0;

            // Shake the camera
            ShakeTheScreen();

            walkingSpeed = XaxisSpeed;

            // With canMove off, this upward push plus gravity gives a short slide up the wall for
            // 0.3 s before onWall zeroes velocity and holds the boss.
            velocity.y = 15f;

            yield return new WaitForSeconds(0.3f);

            onWall = true;

            velocity = Vector2.zero;


            myTrail.DisableTrail();

            yield return new WaitForSeconds(1.2f);

            // DASH

            myTrail.EnableTrail();
            anim.SetInteger("State", (int)CurrentAttack.Fall);

            // didDash stops Update from overwriting velocity.x or adding gravity, and trackPlayer
            // makes the next Update aim one velocity at the player. Together they give a
            // straight-line dash at three times XaxisSpeed.
            didDash = true;

            canMove = true;


            onWall = false;

            walkingSpeed = XaxisSpeed * 3;

            trackPlayer = true;

            // Dash right 

            while (!_controler2D.collisions.left && (!_controler2D.collisions.right && !_controler2D.collisions.below))
            {
                yield return new WaitForEndOfFrame();

            }

            // If collide with wall or player
            if (_controler2D.collisions.left || _controler2D.collisions.right)
            {
                // A side hit in mid-air becomes another cling; touching a side while grounded, or
                // landing, ends the dash in idle.
                if (!_controler2D.collisions.below)
                {
                    onWall = true;

                    if (_controler2D.collisions.right)
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);

                    }
                    else if (_controler2D.collisions.left)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                    }

                    anim.SetInteger("State", (int)CurrentAttack.Cling);

                    // Remain on the wall
                    velocity.x = 0;

                    // Shake the camera
                    ShakeTheScreen();
                }
                else
                {
                    anim.SetInteger("State", (int)CurrentAttack.Idle);

                    velocity = Vector2.zero;
                }




            }
            else
            {
                anim.SetInteger("State", (int)CurrentAttack.Idle);

                velocity = Vector2.zero;
            }

            didDash = false;

            myTrail.DisableTrail();
            walkingSpeed = XaxisSpeed;

            

            canMove = false;

            velocity = Vector2.zero;


            yield return new WaitForSeconds(0.6f);

            onWall = false;

           


        }

        yield return new WaitForSeconds(1f);

        anim.SetInteger("State", (int)CurrentAttack.Idle);

        direction = Vector2.zero;

        

        isAttacking = false;

        canMove = true;

        yield return new WaitForSeconds(attackDelay);

        canAttack = true;

    }

    /// <summary>
    /// Three leaps at 25 upward and three times speed. The boss fires pooled projectiles about
    /// every quarter second until it hits a side wall, then clings for one second before the next
    /// leap.
    /// </summary>
    IEnumerator AttackThree()
    {        

        for (int i = 0; i < 3; i++)
        {

            velocity.x = 0;
            canMove = false;

            myTrail.EnableTrail();

            // INITIAL ANIMATION
            anim.SetInteger("State", (int)CurrentAttack.PreAttack);

            yield return new WaitForSeconds(0.4f);

            walkingSpeed = XaxisSpeed * 3;

            // JUMP AT PLAYER

            canMove = true;

            velocity.y = 25f;

            BetterSoundManager.instance.PlaySoundFx(SlashFx);
            // If the boss is already airborne at launch, a first projectile spawns at once; every
            // shot uses the boss's own position and rotation.
            if (!_controler2D.collisions.below)
            {
                PoolManager.instance.ReuseObject(Projectile, gameObject.transform.position, gameObject.transform.rotation, 1f);
            }


            // SHOOT FROM MID AIR
            while (!_controler2D.collisions.right && !_controler2D.collisions.left)
            {
                yield return new WaitForSeconds(0.24f);

                PoolManager.instance.ReuseObject(Projectile, gameObject.transform.position, gameObject.transform.rotation, 1f);

                yield return new WaitForEndOfFrame();

                
            }

            // CLING TO THE WALL

            if (_controler2D.collisions.right)
            {
                velocity.x = 0;

                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);

            }
            else if (_controler2D.collisions.left)
            {
                velocity.x = 0;

                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            }
            walkingSpeed = XaxisSpeed;
            ShakeTheScreen();

            anim.SetInteger("State", (int)CurrentAttack.Cling);

            velocity = Vector2.zero;

            onWall = true;
           

            yield return new WaitForSeconds(1f);

            canMove = true;

            onWall = false;

        }

        myTrail.DisableTrail();

        anim.SetInteger("State", (int)CurrentAttack.Fall);

        yield return new WaitForSeconds(1f);

        anim.SetInteger("State", (int)CurrentAttack.Idle);

        direction = Vector2.zero;

        isAttacking = false;

        canMove = true;

        yield return new WaitForSeconds(attackDelay);

        canAttack = true;
       

    }

    /// <summary>
    /// Moves objectToMove straight toward end at speed units per second. MoveTowards never
    /// overshoots, so the loop stops once end is reached exactly.
    /// </summary>
    public IEnumerator MoveOverSpeed(GameObject objectToMove, Vector3 end, float speed)
    {
        // speed should be 1 unit per second
        while (objectToMove.transform.position != end)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, end, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Each frame until a side collision, sets velocity.x to walkingSpeed signed away from the
    /// player's side (positive when the player is to the left), then starts MethodToCall.
    /// </summary>
    public IEnumerator MoveToPosition(IEnumerator MethodToCall)
    {

        canMove = true;

        anim.SetInteger("State", (int)CurrentAttack.Walk);

        while (!_controler2D.collisions.right && !_controler2D.collisions.left)
        {
            // Move to Vector position

            // Move left
            if (_player.transform.position.x < transform.position.x)
            {
                velocity.x = walkingSpeed;
            }
            // Move right
            else if (_player.transform.position.x > transform.position.x)
            {
                velocity.x = -walkingSpeed;
            }

            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(MethodToCall);
    }


    /// <summary>
    /// Clears wasHit after one second. Callers start it only while wasHit is false, so only one
    /// cooldown runs at a time.
    /// </summary>
    IEnumerator WasHitCoolDown()
    {
        yield return new WaitForSeconds(1f);
        wasHit = false;
    }

    IEnumerator ChangeDirectionHurt()
    {
        yield return new WaitForSeconds(0.5f);
        hurtChangeDirection = false;
    }

    /// <summary>
    /// Index 0 is never chosen, because the int Random.Range starts at 1 and excludes its upper
    /// bound, so the value 0 stays at the front of the list. With maxNum 4 the list refills to 0,
    /// 1, 2, 3, and the next three picks return 1, 2 and 3 in random order before the list refills
    /// again.
    /// </summary>
    int PickNumber(int maxNum)
    {
        if(randomNumbers.Count <= 1)
        {
            randomNumbers.Clear();
            for(int i = 0; i < maxNum; i++)
            {
                randomNumbers.Add(i);
            }
        }

        int newRand = Random.Range(1, randomNumbers.Count);

        int pick  = randomNumbers[newRand];

        randomNumbers.RemoveAt(newRand);


        return pick;

    }

    /// <summary>
    /// Starts the coroutine for the first raised flag and lowers that flag; attackPhase is printed
    /// to the console first.
    /// </summary>
    void AttackToExicute()
    {
        
        print(attackPhase);

        if (attack1)
        {
            attack1 = false;
            StartCoroutine(AttackOne());            
        }

        else if (attack2)
        {

            attack2 = false;
            
            StartCoroutine(AttackTwo());
        }

        else if (attack3)
        {

            attack3 = false;
            StartCoroutine(AttackThree());
        }

       

    }

    /// <summary>
    /// Counts hits within a 5-second window, at most one per second because of the shared wasHit
    /// cooldown. For example, hits at 0, 1.1, 2.2, 3.3 and 4.4 s reach hitCount 5 inside the window
    /// and reset the count; a window older than 5 s also resets.
    /// </summary>
    void DamageOverTime()
    {
        if (!updateLastHit)
        {
            updateLastHit = true;
            lastHit = Time.time;
        }

        if (!wasHit)
        {
            wasHit = true;
            hitCount++;
            print("hitCount" + hitCount);
            StartCoroutine(WasHitCoolDown());

        }

        if (Time.time - lastHit < 5 && hitCount > 4)
        {
            print("TOO MUCH OUCH!!!!");
            hitCount = 0;
            wasHit = false;
            updateLastHit = false;

        }

        if (Time.time - lastHit > 5 )
        {
            print("TOOK TOO LONG!!");
            hitCount = 0;
            wasHit = false;
            updateLastHit = false;
        }


    }


    /// <summary>
    /// Runs the fight on each unpaused frame once the intro has set isActive. The steps run in a
    /// fixed order: hurt response, walking, wall flip, attack choice, gravity, then player
    /// tracking. Only the final Move applies the velocity they built.
    /// </summary>
    void Update()
    {

        if(!PauseManager.instance.gameIsPaused && isActive)
        {
            // Straight-line distance to the player, used only to start an attack when it is under
            // 5 units.
            distance = Vector3.Distance(transform.position, _player.transform.position);


            float deltaTime = Time.deltaTime;

            if (_enemyHealthManager.isHurt)
            {
                UpdateHealthBar();

                if (!wasHit)
                {
                    wasHit = true;
                    StartCoroutine(WasHitCoolDown());
                }

                // A hurt boss that is grounded and not attacking turns away from the player, so it
                // walks off toward a wall.
                if (!isAttacking && _controler2D.collisions.below)
                {
                    if (_player.transform.position.x < transform.position.x)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);

                    }
                }

            }

            // While canMove is set, walking sets velocity.x to -localScale.x * walkingSpeed unless
            // a dash is running. For example, XaxisSpeed 2 with a scale of -1 gives +2, moving
            // right.
            if (canMove)
            {
                // if on ground and not attacking
                if (_controler2D.collisions.below && !isAttacking)
                {
                    // Brings speed back to the base value after a hurt leap doubled it or an
                    // attack raised it.
                    if (walkingSpeed > XaxisSpeed)
                    {
                        walkingSpeed = XaxisSpeed;
                    }


                    // Grounded walking resets vertical speed so gravity does not build up; the
                    // reset is skipped during the one-second hit cooldown.
                    if (!wasHit)
                    {
                        velocity.y = 0;
                    }


                    anim.SetInteger("State", (int)CurrentAttack.Walk);

                }


                // Moves the X direction  

                if (!didDash)
                {
                    // MOVE LEFT

                    velocity.x = -transform.localScale.x * walkingSpeed;


                }


            }
            // Direction flips every time collide with player or wall
            // if hits wall move to another spot and change direction           
            if (_controler2D.collisions.left || _controler2D.collisions.right)
            {
                // Attacks handle their own wall contacts, so this flip only applies between
                // attacks on the ground. A recently hit boss also leaps 14 up at double speed away
                // from the wall.
                if (!isAttacking)
                {
                    if (_controler2D.collisions.below)
                    {
                        velocity.x = 0;

                        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);

                        if (wasHit)
                        {
                            velocity.y = 14f;

                            walkingSpeed = XaxisSpeed * 2;

                            anim.SetInteger("State", (int)CurrentAttack.Fall);

                        }
                    }

                   
                }
            }

            // An attack starts only when the boss is grounded within 5 units. canMove, canAttack
            // and isAttacking are locked first, so walking and a second attack choice stay off
            // until the coroutine releases them.
            if (canAttack)
            {
                // Interval for attacking
                if (distance < 5 && _controler2D.collisions.below)
                {
                    FacePlayer();

                    anim.SetInteger("State", (int)CurrentAttack.Idle);

                    velocity = Vector2.zero;

                    canMove = false;

                    canAttack = false;

                    isAttacking = true;

                    attackPhase = PickNumber(4);

                    AttackState(attackPhase);

                    AttackToExicute();
                }


            }

            // Clinging zeroes velocity every frame, and a dash skips gravity so its aimed line
            // stays straight.
            if (!onWall)
            {
                // Gravity
                if (!didDash)
                {
                    velocity.y += gravity * deltaTime;
                }
            }
            else
            {
                velocity = Vector2.zero;

            }

            // Track player
            if (trackPlayer)
            {
                trackPlayer = false;

                // Aims at a point 2 units off the player along the boss's scale. For example, a
                // boss at (10,0) with scale 1 and a player at (4,3) targets (2,3). The direction
                // (-8,3) normalizes to about (-0.94,0.35) and is then scaled by walkingSpeed.
                direction = (Vector2)(new Vector3((_player.transform.position.x - (transform.localScale.x * 2)), _player.transform.position.y, 0) - transform.position);

                direction = direction.normalized;

                velocity = direction * walkingSpeed;

            }

            // Applies this frame's displacement, velocity times deltaTime, through the controller.
            _controler2D.Move(velocity * deltaTime);
        }
        
    }

}
