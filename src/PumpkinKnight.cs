/*
 * Runs the pumpkin knight boss: an intro, a walking loop, and four attack coroutines picked at
 * random when the player comes close. Start hides the head, the flame horse, the life bar and the
 * knight itself. Enabling the knight again starts ActivateDelay, which plays the intro and then
 * sets isActive so that Update begins. Update handles facing, walking, wall flips, gravity and
 * Controller2D movement, and when canAttack is set it launches an attack that clears canMove and
 * canAttack and sets isAttacking. Each attack coroutine ends by clearing isAttacking and then
 * re-enables canAttack after attackDelay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PumpkinKnight : MonoBehaviour {

    public AudioClip SmashFx;
    public AudioClip LaughFx;
    public AudioClip DeadFx;
    public AudioClip SlashFx;

    /// <summary>
    /// Found and hidden in Awake outside boss rush. OnDisable shows it only when the knight is
    /// disabled with health at or below zero.
    /// </summary>
    public LevelFinishOrb _levelFinisheOrb;
    public Transform HeadStartingPosition;
    /// <summary>
    /// Recorded in Awake. AttackFour drops its lava balls from 5.5 units above this y.
    /// </summary>
    Vector3 StartingPos;
    public BoxCollider2D attackTrigger;
    public ShockWave _shockWave;
    public GameObject LavaBall;
    
    Image BossLifeBarFill;
    Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake _proCamera2DShake;

    FlameHorse _flameHorse;
    PumpkinHead pumpkinHead;

    /// <summary>
    /// XaxisSpeed is the base speed and walkingSpeed the live one. Dashes and wall hops double
    /// walkingSpeed, and it goes back to XaxisSpeed at the end of the move or on landing.
    /// </summary>
    public float XaxisSpeed;
    public float walkingSpeed;
    public float timeToJumpApex = .5f;

    public float GravityForce = 3f;
    float gravity;

    Vector3 velocity;
    Vector3 direction;
    SpriteTrail myTrail;

    Controller2D _controler2D;
    Player _player;
    Animator anim;
    EnemyHealthManager _enemyHealthManager;
    /// <summary>
    /// Health manager of the detachable head. AttackThree switches its CanTakeDamage on only while
    /// the head is out.
    /// </summary>
    EnemyHealthManager _headHealthManager;

    //variables for attack state 
    private float attackDelay = 1.5f;

    /// <summary>
    /// Set when an attack starts and cleared near its end. While it is set, Update skips the
    /// landing reset and the hurt turn-around.
    /// </summary>
    bool isAttacking = false;
    bool isActive = false;
    /// <summary>
    /// While true, Update overrides velocity.x to chase the player at twice walkingSpeed. Only
    /// AttackOne sets it.
    /// </summary>
    bool trackPlayer = false;
    /// <summary>
    /// AttackState sets one flag at a time, and AttackToExicute clears that flag before starting
    /// the matching coroutine.
    /// </summary>
    bool attack1 = false, attack2 = false, attack3 = false, attack4 = false, attack5 = false, attack6 = false;
    /// <summary>
    /// Held for one second by WasHitCoolDown after damage. It enables the wall hop in Update.
    /// </summary>
    bool wasHit = false;
    bool canAttack = true;
    bool canMove = true;

    float distance;
    
    int attackPhase = 0;
    

    /// <summary>
    /// Bag of attack numbers that PickNumber draws without repeats.
    /// </summary>
    List<int> randomNumbers = new List<int>();

    void Awake()
    {   
        StartingPos = transform.position;
        myTrail = GetComponent<SpriteTrail>();
        myTrail.DisableTrail();
        _proCamera2DShake = GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
        // Outside boss rush the orb is found and enabled, but its object stays hidden until the
        // boss dies. In boss rush the field keeps whatever was assigned in the Inspector.
        if (!SavedGameData.instance.IsBossRush)
        {
            _levelFinisheOrb = FindObjectOfType<LevelFinishOrb>();
            _levelFinisheOrb.enabled = true;
            _levelFinisheOrb.gameObject.SetActive(false);
        }
       
        _controler2D = GetComponent<Controller2D>();
        // The head is looked up here while it is still active: FindObjectOfType skips inactive
        // objects, and Start deactivates the head.
        pumpkinHead = FindObjectOfType<PumpkinHead>();
        _headHealthManager = pumpkinHead.GetComponent<EnemyHealthManager>();

        _player = FindObjectOfType<Player>();

        //get the anim variable
        anim = gameObject.GetComponent<Animator>();
        _enemyHealthManager = GetComponent<EnemyHealthManager>();
    }
   
    void Start()
    {
        // AttackFour drops five lava balls, one every 0.9 s, from this pool of five.
        PoolManager.instance.CreatePool(LavaBall, 5);
        walkingSpeed = XaxisSpeed;
        // With the defaults this is -6 / 0.25 = -24. It adds -24 to velocity.y each second.
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
        // The fill is found by the BossLifeBarFill tag in normal levels and by the pumpkinLife tag
        // in boss rush. Either way it starts at zero width with its parent hidden.
        if (!SavedGameData.instance.IsBossRush)
        {
            BossLifeBarFill = GameObject.FindGameObjectWithTag("BossLifeBarFill").GetComponent<Image>();
            BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
            BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            BossLifeBarFill = GameObject.FindGameObjectWithTag("pumpkinLife").GetComponent<Image>();
            BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
            BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        }

        // Found before it is deactivated, for the same FindObjectOfType reason as the head.
        _flameHorse = FindObjectOfType<FlameHorse>();
        _flameHorse.gameObject.SetActive(false);
        _flameHorse.ParentActive = true;
        pumpkinHead.gameObject.SetActive(false);
        MainGameManager.instance.AddEnemyToList(this.gameObject);
        // OnEnable already ran at load and started ActivateDelay. Deactivating here calls
        // OnDisable, whose StopAllCoroutines cancels that intro and whose resets undo the player
        // freeze and bossIsActive it had set.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Widens the bar from 0 to full over about one second by adding deltaTime each frame. The last
    /// step can overshoot 1 slightly, e.g. 0.99 + 0.02 = 1.01.
    /// </summary>
    IEnumerator FillHealthBar()
    {
        float health = 0;
        while (health < 1)
        {
            health += 1 * Time.deltaTime;
            BossLifeBarFill.rectTransform.localScale = new Vector3(health, 1, 1);
            yield return new WaitForEndOfFrame();
        }
        
    }

    /// <summary>
    /// Intro timeline: the player is frozen and the boss idles for 1 s, then it laughs and the bar
    /// fills. After 1.5 s it slashes with the trail for 0.4 s, and the player is released. After
    /// 0.5 s more, isActive, canMove and canAttack turn on, so Update takes over about 3.4 s after
    /// enabling.
    /// </summary>
    IEnumerator ActivateDelay()
    {
        anim.SetInteger("State", 0);
        _player.DisablePlayerMovement = true;
        _player.GodMode = false;
        SavedGameData.instance.bossIsActive = true;
        yield return new WaitForSeconds(1);
        BetterSoundManager.instance.PlaySoundFx(LaughFx);
        anim.SetInteger("State", 7);
        BossLifeBarFill.transform.parent.gameObject.SetActive(true);
        StartCoroutine(FillHealthBar());
        yield return new WaitForSeconds(1.5f);
        myTrail.EnableTrail();
        anim.SetInteger("State", 5);
        BetterSoundManager.instance.PlaySoundFx(SlashFx);
        yield return new WaitForSeconds(0.4f);
        _player.DisablePlayerMovement = false;

        myTrail.DisableTrail();
        anim.SetInteger("State", 0);
        yield return new WaitForSeconds(0.5f);
        isActive = true;
        canMove = true;
        canAttack = true;
    }

    private void UpdateHealthBar(){
        // Fill width is current health over enemyHealth. Update refreshes it only on frames where
        // isHurt is set.
        float healthScale = _enemyHealthManager.CurrentenemyHealth / _enemyHealthManager.enemyHealth;
        BossLifeBarFill.rectTransform.localScale = new Vector3(healthScale, 1, 1);
    }


    /// <summary>
    /// Restarts the intro once Awake has fetched the Animator.
    /// </summary>
    void SetActive(bool active){
        if (anim != null)
        {
            StartCoroutine(ActivateDelay());
        }
    }

    void OnEnable(){
        
        canMove = true;
        StartCoroutine(ActivateDelay());
    }

    /// <summary>
    /// Runs both on death and on the deactivation in Start.
    /// </summary>
    void OnDisable(){

        _player.DisablePlayerMovement = false;
        SavedGameData.instance.bossIsActive = false;
        // Death cleanup hides the head and the horse. The orb is shown only if one was found or
        // assigned.
        if(_enemyHealthManager.CurrentenemyHealth <= 0){
            pumpkinHead.gameObject.SetActive(false);
            _flameHorse.gameObject.SetActive(false);
            if (_levelFinisheOrb != null)
            {
                _levelFinisheOrb.gameObject.SetActive(true);
            }
        }
        // Coroutines are stopped first, so an attack cut off midway cannot set its flags again
        // after the resets below.
        StopAllCoroutines();
        attackPhase = 0;
        isActive = false;
        anim.SetInteger("State", 0);
        isAttacking = false;
        trackPlayer = false;
        wasHit = false;
        canMove = false;
        canAttack = false;
    
    }

    /// <summary>
    /// Sets scale 1 when the player is to the left and -1 when to the right, and leaves it
    /// unchanged when level. Because Update uses velocity.x = -scale.x * walkingSpeed, this makes
    /// the knight walk toward the player.
    /// </summary>
    void FacePlayer(){
        if(_player.transform.position.x < transform.position.x)
        transform.localScale = new Vector3(1,1,1);
        else if(_player.transform.position.x > transform.position.x ){
            transform.localScale = new Vector3(-1,1,1);
        }
    }
    
    
    //Attack methods and state

    void AttackState(int attackNumber){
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

            case 5:
                attack5 = true;
                break;

            case 6:
                attack6 = true;
                break;

            default:
                break;
        }   
    }

    /// <summary>
    /// Plays camera shake preset 0 and the smash sound, and activates the shockwave object.
    /// </summary>
    private void ShakeTheScreen(){
        _proCamera2DShake.Shake(0);
        BetterSoundManager.instance.PlaySoundFx(SmashFx);
        _shockWave.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leap slam: after the laugh the knight rises at 20 while trackPlayer steers it sideways. 0.7
    /// s later it is forced down at -12 until it lands, then the screen shakes.
    /// </summary>
    IEnumerator AttackOne(){
        BetterSoundManager.instance.PlaySoundFx(LaughFx);
        anim.SetInteger("State", 7);

        yield return new WaitForSeconds(0.5f);

        canMove = true;
        trackPlayer = true;
        // With gravity -24, the rise slows to 20 - 24 * 0.7 = 3.2 before the downward override.
        velocity.y = 20;
        yield return new WaitForSeconds(0.7f);
        anim.SetInteger("State", 4);
        velocity.y = -12;
        // Polls once per frame until Controller2D reports ground below.
        while(!_controler2D.collisions.below){
            yield return new WaitForEndOfFrame();
        }
        trackPlayer = false;
        canMove = false;
        velocity = Vector2.zero;

        ShakeTheScreen();
        yield return new WaitForSeconds(0.5f);
        anim.SetInteger("State", 0);
        direction = Vector2.zero;
        yield return new WaitForSeconds(0.2f);

        isAttacking = false;
        canMove = true;
        // canMove comes back before the cooldown, so the knight walks during attackDelay but
        // cannot attack.
        yield return new WaitForSeconds(attackDelay);
        canAttack = true;
    }

    /// <summary>
    /// Dash slash: the knight stands still for 0.9 s, then Update moves it at twice XaxisSpeed in
    /// its facing direction for 0.2 s, then it stops.
    /// </summary>
    IEnumerator AttackTwo(){
        myTrail.EnableTrail();
        BetterSoundManager.instance.PlaySoundFx(LaughFx);
        anim.SetInteger("State", 7);
        canMove = false;
        velocity = Vector2.zero;
        yield return new WaitForSeconds(0.9f);
        canMove = true;
        // Update's landing reset of walkingSpeed is skipped while isAttacking is set, so the
        // doubled speed holds through the dash.
        walkingSpeed = XaxisSpeed * 2;
        anim.SetInteger("State", 5);
        BetterSoundManager.instance.PlaySoundFx(SlashFx);
        yield return new WaitForSeconds(0.2f);
        
        velocity = Vector2.zero;
        canMove = false;
        walkingSpeed = XaxisSpeed;
        yield return new WaitForSeconds(0.4f);
        myTrail.DisableTrail();
        anim.SetInteger("State", 0);
        yield return new WaitForSeconds(0.2f);

        isAttacking = false;
        canMove = true;
        yield return new WaitForSeconds(attackDelay); 
        canAttack = true;
    }

    /// <summary>
    /// Headless attack: the knight turns around and runs at double speed to a wall. It then
    /// releases the head with the flame horse for 6 s, flies the head back to HeadStartingPosition
    /// and hides it.
    /// </summary>
    IEnumerator AttackThree(){
        canMove = false;
        anim.SetInteger("State", 3);
        yield return new WaitForSeconds(0.5f);
        // Flipping the scale reverses the walking direction that Update derives from localScale.x.
        transform.localScale = new Vector3(transform.localScale.x * -1,transform.localScale.y,transform.localScale.z);
        velocity.y = 17;
        walkingSpeed = XaxisSpeed * 2;
        canMove = true;
        yield return new WaitForSeconds(0.3f);
       // Runs until the controller touches a wall on either side, showing the walk state while
       // grounded.
       while(!_controler2D.collisions.left && !_controler2D.collisions.right){
            if(_controler2D.collisions.below){
                anim.SetInteger("State", 1);
            }
            yield return new WaitForEndOfFrame();
        }
       
        // Hops at 15 only if the wall was reached on the ground.
        if(_controler2D.collisions.below){
            anim.SetInteger("State", 3);
            velocity.y = 15;
        }

        walkingSpeed = XaxisSpeed;
        canMove = false;
        anim.SetInteger("State", 6);
        // The head goes live: active, damageable and collidable. Its own OnEnable places it at
        // HeadPosition with 1000 health.
        pumpkinHead.gameObject.SetActive(true);
        _headHealthManager.CanTakeDamage = true;
        pumpkinHead._headBoxCollider2D.enabled = true;
        pumpkinHead.isActive = true;
        BetterSoundManager.instance.PlaySoundFx(LaughFx);
        yield return new WaitForSeconds(0.3f);
        _flameHorse.gameObject.SetActive(true);

        canMove = false;
        yield return new WaitForSeconds(6);
        // Clearing isActive stops the head's own Update, so only MoveOverSpeed moves it back.
        pumpkinHead.isActive = false;
        _headHealthManager.CanTakeDamage = false;
        pumpkinHead._headBoxCollider2D.enabled = false;
        StartCoroutine(MoveOverSpeed(pumpkinHead.gameObject, HeadStartingPosition.position, 10));
        // MoveTowards lands exactly on the target once it is within one step, so this loop ends.
        // Meanwhile the knight's vertical velocity is held at zero.
        while(pumpkinHead.transform.position != HeadStartingPosition.position){
            velocity.y = 0;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.2f);
        pumpkinHead.gameObject.SetActive(false);
        anim.SetInteger("State", 0);
        yield return new WaitForSeconds(0.3f);
        velocity.y = 0;

        isAttacking = false;
        direction = Vector2.zero;
        canMove = true;

        yield return new WaitForSeconds(attackDelay);
        canAttack = true;
    }

    /// <summary>
    /// Lava rain: the same run to a wall as AttackThree, then five screen shakes 0.9 s apart, each
    /// with a lava ball dropped above the player's current x.
    /// </summary>
    IEnumerator AttackFour()
    {
        canMove = false;
        anim.SetInteger("State", 3);
        yield return new WaitForSeconds(0.5f);
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        velocity.y = 17;
        walkingSpeed = XaxisSpeed * 2;
        canMove = true;
        yield return new WaitForSeconds(0.3f);
        while (!_controler2D.collisions.left && !_controler2D.collisions.right)
        {
            if (_controler2D.collisions.below)
            {
                anim.SetInteger("State", 1);
            }
            yield return new WaitForEndOfFrame();
        }

        if (_controler2D.collisions.below)
        {
            anim.SetInteger("State", 3);
            velocity.y = 15;
        }

        walkingSpeed = XaxisSpeed;
        canMove = false;
        anim.SetInteger("State", 7);

        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(.9f);
            ShakeTheScreen();
            // Spawns at the player's x and 5.5 units above StartingPos.y, not above the knight's
            // current height.
            PoolManager.instance.ReuseObject(LavaBall, new Vector3(_player.transform.position.x, StartingPos.y + 5.5f), this.transform.rotation, 1);
        }

        BetterSoundManager.instance.PlaySoundFx(LaughFx);

        yield return new WaitForSeconds(0.3f);
        canMove = false;
        yield return new WaitForSeconds(0.1f);
        
        anim.SetInteger("State", 0);
        yield return new WaitForSeconds(0.2f);
        velocity.y = 0;

        isAttacking = false;
        direction = Vector2.zero;
        canMove = true;

        yield return new WaitForSeconds(attackDelay);
        canAttack = true;
    }

    /// <summary>
    /// Steps objectToMove toward end at speed units per second, so a speed of 10 covers 5 units in
    /// 0.5 s. Exits once the position equals end.
    /// </summary>
    public IEnumerator MoveOverSpeed(GameObject objectToMove, Vector3 end, float speed)
    {
        while (objectToMove.transform.position != end)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, end, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Sets canMove and animation state 2. Each frame it sets velocity.x with the sign of the side
    /// away from the player, until a side collision, then starts MethodToCall.
    /// </summary>
    public IEnumerator MoveToPosition(IEnumerator MethodToCall)
    {
        canMove = true;
        anim.SetInteger("State", 2);
        while(!_controler2D.collisions.right && !_controler2D.collisions.left){
            //move to that x axis location
            if(_player.transform.position.x < transform.position.x)
            {
                velocity.x = walkingSpeed;
            }else if(_player.transform.position.x > transform.position.x)
            {
                velocity.x = -walkingSpeed;
            }
            yield return new WaitForEndOfFrame();
        }
        
        StartCoroutine(MethodToCall);
    }

    /// <summary>
    /// Draws from a bag seeded with 0 to maxNum - 1. Random.Range starts at index 1 and excludes
    /// its upper bound, so index 0 always stays. With maxNum 5 it returns 1 to 4 in shuffled order
    /// and refills once only that 0 remains.
    /// </summary>
    int PickNumber(int maxNum)
    {
        if (randomNumbers.Count <= 1)
        {
            randomNumbers.Clear(); //resets stuff
            for (int i = 0; i < maxNum; ++i)
            {
                randomNumbers.Add(i); //remakes
            }
        }
        int index = UnityEngine.Random.Range(1, randomNumbers.Count); //generates
        int returnVal = randomNumbers[index]; //saves
        randomNumbers.RemoveAt(index); //removes
        return returnVal;
    }

    /// <summary>
    /// Starts the coroutine for the first set flag after clearing it. print logs attackPhase to the
    /// console.
    /// </summary>
    void AttackToExicute()
    {
        print(attackPhase);
        if(attack1){
            attack1 = false;
            StartCoroutine(AttackOne());
        }else if(attack2){
            attack2 = false;
            StartCoroutine(AttackTwo());
        }else if(attack3){
            attack3 = false;
            StartCoroutine(AttackThree());
        }else if (attack4)
        {
            attack4 = false;
            StartCoroutine(AttackFour());
        }
    }

    IEnumerator WasHitCoolDown(){
        yield return new WaitForSeconds(1);
        wasHit = false;
    }

	void Update () {
        if(!PauseManager.instance.gameIsPaused && isActive)
        {
            // distance feeds the 5-unit attack trigger below.
            distance = Vector3.Distance(this.transform.position, _player.transform.position);
            float deltaTime = Time.deltaTime;


            // While isHurt is set, the bar is refreshed and wasHit starts its one-second hold.
            // Outside attacks the knight turns so that scale -1 pairs with the player on the left,
            // which makes it walk away from the player.
            if (_enemyHealthManager.isHurt)
            {
                UpdateHealthBar();
                if (!wasHit)
                {
                    wasHit = true;
                    StartCoroutine(WasHitCoolDown());
                }
                if(!isAttacking){
                    if (_player.transform.position.x < transform.position.x)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else if (_player.transform.position.x > transform.position.x)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                }
            }
            // Touching a wall stops horizontal motion and flips the facing, so walking reverses.
            // This also runs during attacks.
            if (_controler2D.collisions.left || _controler2D.collisions.right)
            {
                velocity.x = 0;
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }

            if(canMove)
            {
                // On landing outside an attack, any doubled speed is undone, vertical velocity is
                // cleared and the walk state plays.
                if (_controler2D.collisions.below && !isAttacking)
                {
                    if (walkingSpeed > XaxisSpeed)
                    {
                        walkingSpeed = XaxisSpeed;
                    }

                    velocity.y = 0;
                    anim.SetInteger("State", 1);        
                }
                velocity.x = -transform.localScale.x * walkingSpeed;            
            }

            // After a hit, pressing into a wall while grounded makes the knight hop at 16 with
            // double speed. The landing reset above later restores the speed.
            if(wasHit && !isAttacking && _controler2D.collisions.below)
            {
                if (_controler2D.collisions.left || _controler2D.collisions.right)
                {
                    anim.SetInteger("State", 3);
                    velocity.y = 16;
                    walkingSpeed = XaxisSpeed * 2;
                }
            }

            // Attack trigger: grounded, within 5 units and off cooldown. The flags set here block
            // another trigger until the attack's coroutine clears them.
            if(canAttack && distance < 5 && _controler2D.collisions.below)
            {
                FacePlayer();
                anim.SetInteger("State", 0);
                velocity = Vector2.zero;
                canMove = false;
                canAttack = false;
                isAttacking = true;
                attackPhase = PickNumber(5); //picks 
                AttackState(attackPhase);
                AttackToExicute();                 
            }
            
            // Placed after the walking block, so trackPlayer's velocity.x wins for the frame.
            if (trackPlayer)
            {
                Vector2 toPlayer = _player.transform.position - transform.position;

                direction = toPlayer.normalized;
                velocity.x = direction.x * (walkingSpeed * 2);
            }

            // Gravity accumulates every active frame, and Controller2D.Move receives this frame's
            // displacement.
            velocity.y += gravity * deltaTime;
            _controler2D.Move(velocity * deltaTime, false);
        }
	}

    private enum CurrentAttack {
        Idle,
        Walk,
        BackWalk,
        Jump,
        Slam,
        Sword,
        HeadLess,
        PreAttack
    }
}
