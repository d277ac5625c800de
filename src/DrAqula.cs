/*
 * Drives a boss that hides after setup, plays an intro when activated, then hovers with a sine bob
 * and starts one of six attack coroutines whenever the player is within 4 units. Update is the
 * hub: it reads health and collisions, picks an attack from a shuffle-bag and hands a velocity to
 * Controller2D each frame. The attacks share the flags canMove, canAttack, isAttacking, dashSpeed
 * and wasHit with Update. Each attack clears canMove while it runs, clears isAttacking near its
 * end, and sets canAttack only after a further attackDelay. Attack positions are offsets from
 * StartingPosition, which Awake captures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DrAqula : MonoBehaviour
{
    public AudioClip SmashFx, LaughFx, DeadFx, SlashFx, LightningFx;

    /// <summary>
    /// Life bar image scaled horizontally from 0 (empty) to 1 (full); Start picks it by tag, which
    /// depends on whether boss rush is on.
    /// </summary>
    Image BossLifeBarFill;

    /// <summary>
    /// Only looked up in Awake outside boss rush; OnDisable shows it when the boss is disabled with
    /// no health left.
    /// </summary>
    public LevelFinishOrb _levelFinisheOrb;

    public BoxCollider2D attackTrigger;
    

    public Transform FirePoint;
    public GameObject Projectile, EnergyBall;

    public GameObject EnemyToSpawn;
    public List<BossSpikePlatform> BossSpikePlatformList;
    /// <summary>
    /// Compared as a float in Start's spawn loop, so a fractional value rounds up: 2.5 spawns three
    /// minions (i = 0, 1, 2).
    /// </summary>
    public float NumberOfEnemies;

    /// <summary>
    /// Minions created once in Start and reused by AttackOne instead of being instantiated per
    /// attack.
    /// </summary>
    List<GameObject> enemyList = new List<GameObject>(); 

    ProCamera2DShake _proCamera2DShake;

    public float XaxisSpeed, walkingSpeed;

    bool hurtChangeDirection;
   

    /// <summary>
    /// Built in Update and passed to Controller2D.Move scaled by delta; its y is overwritten each
    /// frame by the bob offset.
    /// </summary>
    Vector3 velocity, direction;

    float elapsedTime;

    public float attackDelay = 3f;

    /// <summary>
    /// Shuffle-bag consumed by PickNumber.
    /// </summary>
    List<int> randomNumbers = new List<int>();

    Controller2D _controler2D;
    Player player;
    Animator anim;
    EnemyHealthManager _enemyHealthManager;
    EnemyClass _enemyClass;

    MoveTiles _moveTiles;
    LightningBolt _lightningBolt;
    LightningController _lightningController;
    BeakerBubble _beakerBubble;

    SpriteRenderer _spriteRenderer;

    /// <summary>
    /// Anchor for every attack, teleport and return position, taken before anything moves the boss.
    /// </summary>
    Vector3 StartingPosition;
    /// <summary>
    /// gravityOn adds gravity in Update when set; dashSpeed triples horizontal speed; wasHit marks
    /// a recent hit and, on touching a wall, triggers AvoidDamage.
    /// </summary>
    bool gotHit, isAttacking = false, isActive, dashSpeed, gravityOn,
        attack1, attack2, attack3, attack4, attack5, attack6, wasHit;

    /// <summary>
    /// Update starts an attack only while this is true; attack coroutines set it back after
    /// attackDelay.
    /// </summary>
    bool canAttack = true;
    bool canMove = true, bossIsDead;

    public float timeToJumpApex = 0.5f;
    public float GravityForce = 3f;
    /// <summary>
    /// Derived in Start from GravityForce and timeToJumpApex: with the defaults 3 and 0.5, gravity
    /// = -(2 * 3) / 0.25 = -24.
    /// </summary>
    float gravity;

    /// <summary>
    /// Angular speed and height of the hover bob in Update; the offset swings between -magnitude
    /// and +magnitude.
    /// </summary>
    public float frequency = 20.0f;
    public float magnitude = 0.5f;

    public ParticleSystem _particleSystem;
    /// <summary>
    /// Instance of _particleSystem created in Awake and moved to the boss for each SmokeItUp puff.
    /// </summary>
    ParticleSystem Smoke;

    float distance, sizeOfSprite, timeSinceLastCall;
    SpriteTrail _spriteTrail;

    /// <summary>
    /// Counter read by RandomPosition; it is raised before each use, so the first call lands on
    /// case 2.
    /// </summary>
    private int teleportPosition = 1;

    /// <summary>
    /// Values are sent to the Animator's "State" integer, so their order must match the animator's
    /// transitions (Idle = 0 up to Switch = 6).
    /// </summary>
    enum CurrentAttack
    {
        Idle,
        Fly,
        PreAttack,
        Attack,
        Disappear,
        Appear,
        Switch,
    };
    int attackPhase = 0;

    void Awake()
    {
        // Smoke is spawned as a child so it starts at the boss's position, then detached so
        // teleports don't drag it along and deactivating the boss doesn't hide it.
        Smoke = Instantiate(_particleSystem, new Vector3(transform.position.x, transform.position.y + 0.5f, 0), transform.rotation, transform) ;
        Smoke.transform.parent = null;
        Smoke.gameObject.SetActive(false);

        StartingPosition = transform.position;

        anim = gameObject.GetComponent<Animator>();

        // Outside boss rush the level exit orb is found and hidden until the boss dies.
        if (!SavedGameData.instance.IsBossRush)
        {
            _levelFinisheOrb = FindObjectOfType<LevelFinishOrb>();
            _levelFinisheOrb.enabled = true;
            _levelFinisheOrb.gameObject.SetActive(false);
        }

        _enemyHealthManager = GetComponent<EnemyHealthManager>();
        _enemyClass = GetComponent<EnemyClass>();
        _spriteTrail = GetComponent<SpriteTrail>();
        _spriteTrail.DisableTrail();

        _spriteRenderer = GetComponent<SpriteRenderer>();

        _proCamera2DShake = GetComponent<ProCamera2DShake>();
        _controler2D = GetComponent<Controller2D>();
        player = FindObjectOfType<Player>();

        // Pools sized for the attacks that draw from them: AttackFour fires 4 energy balls per run
        // and AttackSix 4 projectiles.
        PoolManager.instance.CreatePool(Projectile, 10);
        PoolManager.instance.CreatePool(EnergyBall, 8);
    }

    void Start()
    {
        // Spike platforms stay hidden until AttackThree turns them on.
        foreach (BossSpikePlatform platform in BossSpikePlatformList)
        {
            platform.gameObject.SetActive(false);
        }

        _moveTiles = FindObjectOfType<MoveTiles>();
        _beakerBubble = FindObjectOfType<BeakerBubble>();
        _lightningBolt = FindObjectOfType<LightningBolt>();

        _lightningController = FindObjectOfType<LightningController>();



        _spriteRenderer = GetComponent<SpriteRenderer>();
        // Measured here because the renderer is enabled at this point; SmokeItUp and AttackSix
        // later toggle it off.
        sizeOfSprite = _spriteRenderer.bounds.size.x;

        EnemyToSpawn.SetActive(false);

        walkingSpeed = XaxisSpeed;
        // With jump apex time t, gravity = -2h/t², the same formula used for jump arcs.
        gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);


        // Both branches start the bar empty and hide its parent; ActivateDelay shows and fills it.
        if (!SavedGameData.instance.IsBossRush)
        {
            BossLifeBarFill = GameObject.FindGameObjectWithTag("BossLifeBarFill").GetComponent<Image>();
            BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
            BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            BossLifeBarFill = GameObject.FindGameObjectWithTag("aqulaLife").GetComponent<Image>();
            BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
            BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        }

        

        // Minions are parked inactive at (1, 1, 0); AttackOne moves each into place before
        // enabling it.
        for (int i = 0; i < NumberOfEnemies; i++)
        {
            GameObject enemy = Instantiate(EnemyToSpawn, new Vector3(1, 1,0), Quaternion.identity);
            enemy.SetActive(false);
            enemyList.Add(enemy);
        }

        // The boss registers with the game manager, then deactivates itself until something
        // re-enables it and calls SetActive.
        MainGameManager.instance.AddEnemyToList(this.gameObject);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Grows the bar from 0 to full at 1 unit per second, so the fill takes about one second. The
    /// last step can overshoot slightly: 0.99 + a 0.02 s frame gives 1.01.
    /// </summary>
    IEnumerator FillHealthBar()
    {
        float progressToApply = 0;
        while (progressToApply < 1f)
        {
            progressToApply += 1 * Time.deltaTime;


            BossLifeBarFill.rectTransform.localScale = new Vector3(progressToApply, 1, 1);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Intro sequence: 1.3 s idle, then it locks the player, turns off god mode, flags the boss as
    /// active, laughs, shows and fills the life bar, frees the player after 1 s, and arms the AI
    /// 0.3 s later. Update does nothing until isActive is set here, about 2.7 s after the start.
    /// </summary>
    IEnumerator ActivateDelay()
    {
        if (anim.gameObject.activeSelf == true)
        {
            anim.SetInteger("State", (int)CurrentAttack.Idle);
            yield return new WaitForSeconds(0.8f);
            yield return new WaitForSeconds(0.5f);
            player.DisablePlayerMovement = true;
            player.GodMode = false;
            SavedGameData.instance.bossIsActive = true;
            anim.SetInteger("State", (int)CurrentAttack.PreAttack);
            yield return new WaitForSeconds(0.1f);
            BetterSoundManager.instance.PlaySoundFx(LaughFx);
            BossLifeBarFill.transform.parent.gameObject.SetActive(true);
            StartCoroutine(FillHealthBar());
            yield return new WaitForSeconds(1);
            player.DisablePlayerMovement = false;
            anim.SetInteger("State", (int)CurrentAttack.Attack);
            yield return new WaitForSeconds(0.3f);
            isActive = true;
            canMove = true;
        }
    }

    /// <summary>
    /// Fill fraction is current over maximum health: 30 of 60 gives a half-width bar.
    /// </summary>
    void UpdateHealthBar()
    {
        float globalHealthValue = _enemyHealthManager.CurrentenemyHealth / _enemyHealthManager.enemyHealth;
        BossLifeBarFill.rectTransform.localScale = new Vector3(globalHealthValue, 1, 1);
    }


    /// <summary>
    /// Whatever the argument, starts the intro sequence, provided Awake found an Animator.
    /// </summary>
    void SetActive(bool active)
    {
        if (anim != null)
        {
            StartCoroutine(ActivateDelay());
        }
    }

    /// <summary>
    /// Re-enabling the boss also shows the beaker bubble, once Start has found it.
    /// </summary>
    private void OnEnable()
    {
        canMove = true;
        if (_beakerBubble != null)
        {
            _beakerBubble.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes all boss state so a later enable starts clean: it frees the player, clears the global
    /// boss flag, stops every coroutine, and resets the attack flags to the state where Update can
    /// choose an attack.
    /// </summary>
    private void OnDisable()
    {
        player.DisablePlayerMovement = false;
        SavedGameData.instance.bossIsActive = false;
        if (_beakerBubble != null)
        {
            _beakerBubble.gameObject.SetActive(false);
        }

        if (_enemyHealthManager != null)
        {

            // The exit orb appears only when disabling happens with health at or below zero.
            if (_enemyHealthManager.CurrentenemyHealth <= 0 && _levelFinisheOrb != null)
            {
                _levelFinisheOrb.gameObject.SetActive(true);
            }
        }

        // Stopping coroutines here is what lets the flag resets below hold; a running attack would
        // otherwise set them again.
        StopAllCoroutines();
        attackPhase = 0;
        isActive = false;
        isAttacking = false;
        canAttack = true;
        wasHit = false;
        canMove = false;

        if (anim.gameObject.activeSelf == true)
        {
            anim.SetInteger("State", (int)CurrentAttack.Idle);
        }
    }



    /// <summary>
    /// Faces the sprite toward the player: scale.x 1 means facing and moving left in Update
    /// (velocity.x = scale.x * -speed), -1 means right. Equal x leaves the scale unchanged.
    /// </summary>
    void FacePlayer()
    {
        if (player.transform.position.x < this.transform.position.x)
        {
            this.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (player.transform.position.x > this.transform.position.x)
        {
            this.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Mirror of FacePlayer: turns the boss to face away from the player.
    /// </summary>
    void WasHit()
    {
        if (player.transform.position.x > this.transform.position.x)
        {
            this.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (player.transform.position.x < this.transform.position.x)
        {
            this.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }


    /// <summary>
    /// Restores walking speed after 0.4 s, then clears gotHit after a further 0.4 s.
    /// </summary>
    IEnumerator GotHitCoolDown()
    {
        yield return new WaitForSeconds(0.4f);
        walkingSpeed = XaxisSpeed;
        yield return new WaitForSeconds(0.4f);
        gotHit = false;
    }

    /// <summary>
    /// Converts a picked number into one of six one-shot flags; Update reads and clears the flag in
    /// the same frame. Any number outside 1–6 sets nothing.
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
    /// Summons minions: the boss rises 6 units (0.75 s at speed 8, covered by the 0.8 s wait),
    /// enables each parked minion, returns, and repositions the lightning bolts before allowing the
    /// next attack.
    /// </summary>
    IEnumerator AttackOne()
    {

        canMove = false;

        Vector3 newPos = new Vector3(StartingPosition.x, StartingPosition.y + 6, 0f);
        StartCoroutine(MoveOverSpeed(gameObject, newPos, 8));


        yield return new WaitForSeconds(0.8f);
        BetterSoundManager.instance.PlaySoundFx(LaughFx);
        anim.SetInteger("State", (int)CurrentAttack.PreAttack);

        yield return new WaitForSeconds(0.5f);
        anim.SetInteger("State", (int)CurrentAttack.Attack);

        // Only inactive minions are placed, with 0.5 s between them, so minions still alive from
        // an earlier cast are left where they are.
        for (int i = 0; i < enemyList.Count; i++)
        {
            GameObject enemy = enemyList[i];
            if (enemy.activeInHierarchy == false)
            {
                yield return new WaitForSeconds(0.5f);
                // Minions line up 3 units apart starting 7 left of the anchor: i = 0, 1, 2, 3 give
                // x offsets -7, -4, -1, +2.
                enemy.transform.position = new Vector3(StartingPosition.x -7 + (i * 3), StartingPosition.y + 6, 0f);
                enemy.SetActive(true);
            }
        }
        yield return new WaitForSeconds(0.5f);
        _spriteTrail.DisableTrail();
        dashSpeed = false;
        anim.SetInteger("State", (int)CurrentAttack.Fly);

        newPos = new Vector3(StartingPosition.x, StartingPosition.y, 0f);
        StartCoroutine(MoveOverSpeed(gameObject, newPos, 8));


        // Movement returns after 1 s, but a new attack waits a further attackDelay (3 s by
        // default).
        yield return new WaitForSeconds(1);
        canMove = true;
        isAttacking = false;
        yield return new WaitForSeconds(attackDelay);
        _lightningController.changeBoltsPosition();
        canAttack = true;

    }

    /// <summary>
    /// Acid attack: the boss rises, the beaker plays its animation, and 0.7 s later the tiles' acid
    /// coroutine starts; the boss then flies back to its anchor.
    /// </summary>
    IEnumerator AttackTwo()
    {

        canMove = false;

        Vector3 newPos = new Vector3(StartingPosition.x, StartingPosition.y + 6, 0f);
        StartCoroutine(MoveOverSpeed(gameObject, newPos, 8));


        yield return new WaitForSeconds(0.8f);
        BetterSoundManager.instance.PlaySoundFx(LaughFx);
        anim.SetInteger("State", (int)CurrentAttack.PreAttack);

        yield return new WaitForSeconds(0.5f);
        anim.SetInteger("State", (int)CurrentAttack.Attack);
        _beakerBubble.BeakerAnimation();

        yield return new WaitForSeconds(0.7f);
        StartCoroutine(_moveTiles.MoveAcid());

        yield return new WaitForSeconds(0.5f);
        _spriteTrail.DisableTrail();
        dashSpeed = false;
        anim.SetInteger("State", (int)CurrentAttack.Fly);

        newPos = new Vector3(StartingPosition.x, StartingPosition.y, 0f);
        StartCoroutine(MoveOverSpeed(gameObject, newPos, 8));

        yield return new WaitForSeconds(1);
        canMove = true;
        isAttacking = false;
        yield return new WaitForSeconds(attackDelay);
       
        canAttack = true;
    }

    /// <summary>
    /// Spike attack: the boss rises, then turns on the first three spike platforms, aimed at the
    /// side of the arena the player is on.
    /// </summary>
    IEnumerator AttackThree()
    {
        canMove = false;

        Vector3 newPos = new Vector3(StartingPosition.x, StartingPosition.y + 6, 0f);
        StartCoroutine(MoveOverSpeed(gameObject, newPos, 8));

        yield return new WaitForSeconds(0.8f);
       BetterSoundManager.instance.PlaySoundFx(LaughFx);
        anim.SetInteger("State", (int)CurrentAttack.PreAttack);

        yield return new WaitForSeconds(0.5f);
        anim.SetInteger("State", (int)CurrentAttack.Switch);

        // True when the player's x is at or beyond the boss's, measured after the boss has risen.
        bool PlayerOnRightSide = false;

        if(player.transform.position.x < this.transform.position.x)
        {
            PlayerOnRightSide = false;
        }
        else
        {
            PlayerOnRightSide = true;
        }

        // Only indices 0–2 are configured and enabled; any further entries stay hidden.
        for (int i = 0; i < BossSpikePlatformList.Count; i++)
        {
            BossSpikePlatform platform = BossSpikePlatformList[i];
            if (i == 0)
            {
                platform.DelaySpike = (0);
                platform.onRightSide = PlayerOnRightSide;
                platform.gameObject.SetActive(true);
            }
            else if (i == 1)
            {
                platform.DelaySpike = (0);
                platform.onRightSide = PlayerOnRightSide;
                platform.gameObject.SetActive(true);
            }
            else if (i == 2)
            {
                platform.DelaySpike = (0);
                platform.onRightSide = PlayerOnRightSide;
                platform.gameObject.SetActive(true);
            }
        }
        yield return new WaitForSeconds(0.24f);

        newPos = new Vector3(StartingPosition.x, StartingPosition.y, 0f);
        StartCoroutine(MoveOverSpeed(gameObject, newPos, 8));

        anim.SetInteger("State", (int)CurrentAttack.Fly);

        yield return new WaitForSeconds(1);
        canMove = true;
        isAttacking = false;
        // Platforms remain active through the whole attackDelay and are hidden only once the next
        // attack is allowed.
        yield return new WaitForSeconds(attackDelay);
        canAttack = true;

        foreach (BossSpikePlatform platform in BossSpikePlatformList)
        {
            platform.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Energy ball volley: the boss rises straight up from its current x, then fires 4 shots 0.7 s
    /// apart, turning to face the player before each one. It returns at speed 12 rather than 8.
    /// </summary>
    IEnumerator AttackFour()
    {

        Vector3 newPos = new Vector3(transform.position.x, StartingPosition.y + 6, 0f);
        StartCoroutine(MoveOverSpeed(gameObject, newPos, 8));

        anim.SetInteger("State", (int)CurrentAttack.Fly);

        // canMove is cleared after the rise has started; MoveOverSpeed moves the transform
        // directly, so Update's zeroed velocity does not fight it.
        canMove = false;

        for (int i = 0; i < 4; i++)
        {
            FacePlayer();
            anim.SetInteger("State", (int)CurrentAttack.PreAttack);

            yield return new WaitForSeconds(0.4f);
            BetterSoundManager.instance.PlaySoundFx(LaughFx);
            anim.SetInteger("State", (int)CurrentAttack.Attack);

            yield return new WaitForSeconds(0.1f);
            
            PoolManager.instance.ReuseObject(EnergyBall, FirePoint.position, FirePoint.rotation,1f);

            yield return new WaitForSeconds(0.2f);
        }



        anim.SetInteger("State", (int)CurrentAttack.Fly);

        Vector3 newPos2 = new Vector3(StartingPosition.x, StartingPosition.y, 0f);
        StartCoroutine(MoveOverSpeed(gameObject, newPos2, 12));


        yield return new WaitForSeconds(1);
        gravityOn = false;
        canMove = true;
        isAttacking = false;
        yield return new WaitForSeconds(attackDelay);
        canAttack = true;
    }

    /// <summary>
    /// Lightning attack: the boss hovers 6 units up and calls the controller's strike five times.
    /// Each round lasts 2.9 s (0.5 + 0.8 + 1.6), so the whole attack holds the boss for about 14.5
    /// s before it returns.
    /// </summary>
    IEnumerator AttackFive()
    {

        canMove = false;

        Vector3 newPos = new Vector3(StartingPosition.x, StartingPosition.y + 6, 0f);
        StartCoroutine(MoveOverSpeed(this.gameObject, newPos, 8));


        yield return new WaitForSeconds(0.8f);

        anim.SetInteger("State", (int)CurrentAttack.Attack);


        for (int i = 0; i < 5; i++)
        {
            BetterSoundManager.instance.PlaySoundFx(LaughFx);
            yield return new WaitForSeconds(0.5f);
            _lightningController.LightningAttackZ();
            yield return new WaitForSeconds(0.8f);
            BetterSoundManager.instance.PlaySoundFx(LightningFx);
            yield return new WaitForSeconds(1.6f);
            anim.SetInteger("State", (int)CurrentAttack.Fly);
            // Bolts are repositioned after every strike, so consecutive strikes can land in
            // different places.
            _lightningController.changeBoltsPosition();
        }

        Vector3 newPos2 = new Vector3(StartingPosition.x, StartingPosition.y, 0f);
        StartCoroutine(MoveOverSpeed(this.gameObject, newPos2, 12));

        yield return new WaitForSeconds(1);
        canMove = true;
        isAttacking = false;
        yield return new WaitForSeconds(attackDelay);
        canAttack = true;
    }

    /// <summary>
    /// Plays a smoke puff at the boss's current spot and hides the sprite 0.07 s in. It never shows
    /// the sprite again, so callers must re-enable the renderer themselves.
    /// </summary>
    IEnumerator SmokeItUp()
    {
        Smoke.transform.position = transform.position;
        Smoke.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.07f);
        _spriteRenderer.enabled = false;

        yield return new WaitForSeconds(0.3f);

        Smoke.gameObject.SetActive(false);
    }


    /// <summary>
    /// Teleport attack, repeated four times: smoke, drop a projectile, vanish and stop hurting the
    /// player, reappear at the next RandomPosition point. It ends with a 1 s trail dash toward the
    /// player, during which Update triples the speed.
    /// </summary>
    IEnumerator AttackSix()
    {
        canMove = false;

        // A zero-second wait still defers the rest of the coroutine to a later frame.
        yield return new WaitForSeconds(0f);

        for (int i = 0; i < 4; i++)
        {
            BetterSoundManager.instance.PlaySoundFx(LaughFx);

            yield return new WaitForSeconds(0.3f);
            StartCoroutine(SmokeItUp());
            PoolManager.instance.ReuseObject(Projectile, transform.position, transform.rotation,1f);

            yield return new WaitForSeconds(0.3f);
            // Between puffs the boss is invisible and CanHurtPlayer is false, so touching the
            // hidden boss does nothing.
            _enemyClass.CanHurtPlayer = false;
            _spriteRenderer.enabled = false;
            yield return new WaitForSeconds(0.6f);
            transform.position = RandomPosition();
            StartCoroutine(SmokeItUp());

            yield return new WaitForSeconds(0.1f);
            _enemyClass.CanHurtPlayer = true;
            _spriteRenderer.enabled = true;
            yield return new WaitForSeconds(0.3f);

            anim.SetInteger("State", (int)CurrentAttack.Idle);
        }
        _spriteTrail.EnableTrail();
        anim.SetInteger("State", (int)CurrentAttack.Attack);
      

        yield return new WaitForSeconds(0.3f);
        anim.SetInteger("State", (int)CurrentAttack.Fly);
        canMove = true;
        // With canMove restored, Update drives the dash at three times walking speed; a right-wall
        // hit during the dash shakes the screen and clears dashSpeed early.
        dashSpeed = true;

        FacePlayer();

        yield return new WaitForSeconds(1f);
        _spriteTrail.DisableTrail();
        dashSpeed = false;
        anim.SetInteger("State", (int)CurrentAttack.Fly);
        isAttacking = false;
        yield return new WaitForSeconds(attackDelay);
        canAttack = true;
    }

    /// <summary>
    /// Cycles through four spots around the anchor. Starting from 1, calls land on cases 2, 3, 4
    /// and 5, and case 5 resets the counter, so the next call is case 2 again. Case 5 picks the
    /// left or right edge on the player's side, at the player's height.
    /// </summary>
    Vector3 RandomPosition()
    {
        teleportPosition += 1;

        Vector3 position = new Vector3(0, 0, 0);

        switch (teleportPosition)
        {
            case 1:
                position = new Vector3(StartingPosition.x - 6, StartingPosition.y, 0);
                break;
            case 2:
                position = new Vector3(StartingPosition.x - 6, StartingPosition.y + 6, 0);
                break;
            case 3:
                position = new Vector3(StartingPosition.x + 6, StartingPosition.y, 0);
                break;
            case 4:
                position = new Vector3(StartingPosition.x + 6, StartingPosition.y + 6, 0);
                break;
            case 5:
                if (player.transform.position.x > this.transform.position.x)
                {
                    position = new Vector3(StartingPosition.x + 6, player.transform.position.y, 0);
                }
                else
                {
                    position = new Vector3(StartingPosition.x - 6, player.transform.position.y, 0);
                }
                break;
            default:
                position = StartingPosition;
                break;

        }
        if (teleportPosition >= 5)
        {
            teleportPosition = 1;
        }

        return position;
    }



    /// <summary>
    /// Camera shake with the shake preset at index 0, plus the smash sound; Update calls it when a
    /// dash hits a right-side wall.
    /// </summary>
    void ShakeTheScreen()
    {
        _proCamera2DShake.Shake(0);
        BetterSoundManager.instance.PlaySoundFx(SmashFx);
    }


    /// <summary>
    /// Escape after being hit against a wall: the boss vanishes in smoke, reappears 6 units above
    /// its anchor and glides back at speed 10. Update runs it right after StopAllCoroutines, which
    /// also stops any running attack and WasHitCoolDown, so this routine must restore canAttack,
    /// isAttacking, canMove and wasHit itself.
    /// </summary>
    IEnumerator AvoidDamage()
    {
        _spriteTrail.DisableTrail();
        // Setting isAttacking and clearing canAttack keeps Update from starting an attack or
        // setting the Fly animation during the escape.
        this.isAttacking = true;
        canAttack = false;
        canMove = false;
        velocity = Vector2.zero;


        BetterSoundManager.instance.PlaySoundFx(LaughFx);


        StartCoroutine(SmokeItUp());
        yield return new WaitForSeconds(0.3f);
        anim.SetInteger("State", (int)CurrentAttack.Fly);

        Vector3 newPos = new Vector3(StartingPosition.x, StartingPosition.y + 6, 0f);
        // localPosition is used here, so this matches StartingPosition only while the boss has no
        // parent.
        this.transform.localPosition = newPos;

        yield return new WaitForSeconds(0.5f);

        FacePlayer();
        StartCoroutine(SmokeItUp());
        anim.SetInteger("State", (int)CurrentAttack.Appear);

        yield return new WaitForSeconds(0.1f);

        _spriteRenderer.enabled = true;

        anim.SetInteger("State", (int)CurrentAttack.Fly);
        StartCoroutine(MoveOverSpeed(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0f), 10));

        yield return new WaitForSeconds(1f);
        wasHit = false;
        canAttack = true;
        isAttacking = false;
        canMove = true;
    }

    /// <summary>
    /// Moves the object at a fixed speed in units per second until it reaches end. MoveTowards puts
    /// it exactly on end once within one step, so the equality test ends the loop.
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
    /// Shuffle-bag pick: the bag refills with 0 to maxNum-1 once it holds one value or fewer. The
    /// random index starts at 1, so the value at index 0 is never drawn. With maxNum 7 the bag
    /// holds 0–6, the picks return 1–6 once each in random order, and the refill comes when only 0
    /// remains.
    /// </summary>
    int PickNumber(int maxNum)
    {
        if (randomNumbers.Count <= 1)
        {
            randomNumbers.Clear();
            for (int i = 0; i < maxNum; i++)
            {
                randomNumbers.Add(i);
            }
        }
        //remove this number from the List so we cant pick it again this round .
        int rindex = UnityEngine.Random.Range(1, randomNumbers.Count);
        int RandomNum = randomNumbers[rindex];
        randomNumbers.RemoveAt(rindex);

        return RandomNum;
    }


    /// <summary>
    /// Clears hurtChangeDirection after 0.5 s.
    /// </summary>
    IEnumerator ChangeDirectionHurt()
    {
        yield return new WaitForSeconds(0.5f);
        hurtChangeDirection = false;
    }

    /// <summary>
    /// Clears wasHit 1 s after a hit, ending the window in which a wall contact triggers
    /// AvoidDamage.
    /// </summary>
    IEnumerator WasHitCoolDown()
    {
        yield return new WaitForSeconds(1f);
        wasHit = false;

    }

    // Update is called once per frame
    void Update()
    {
        // While paused nothing runs, including the death check.
        if (!PauseManager.instance.gameIsPaused)
        {
            //Stop acid if boss dies;
            if (_enemyHealthManager.CurrentenemyHealth <= 0 && bossIsDead == false)
            {
                // Death cleanup runs once (bossIsDead guards it): the player becomes invulnerable,
                // the acid stops, and the platforms and minions are hidden. The boss object itself
                // is not disabled here.
                player.GodMode = true;
                bossIsDead = true;
                StartCoroutine(_moveTiles.StopAcid());

                foreach (BossSpikePlatform platform in BossSpikePlatformList)
                {
                    platform.gameObject.SetActive(false);
                }

                foreach (GameObject enemy in enemyList)
                {
                    enemy.SetActive(false);
                }
            }


            // All steering below runs only after ActivateDelay has set isActive.
            if (isActive == true)
            {
                distance = Vector3.Distance(transform.position, player.transform.position);

                float delta = Time.deltaTime;


                // Each frame isHurt is set, the bar is refreshed; outside an attack the boss is
                // marked wasHit and turned to move away from the player (scale -1 when the player
                // is to the left, which gives rightward velocity).
                if (_enemyHealthManager.isHurt == true)
                {
                    UpdateHealthBar();
                    if (!isAttacking)
                    {

                        if (wasHit == false)
                        {
                            wasHit = true;
                            StartCoroutine(WasHitCoolDown());
                        }

                        if (player.transform.position.x < this.transform.position.x)
                        {

                            this.transform.localScale = new Vector3(-1, this.transform.localScale.y, this.transform.localScale.z);
                        }

                        else
                        {
                            this.transform.localScale = new Vector3(1, this.transform.localScale.y, this.transform.localScale.z);
                        }
                    }
                }

                // Clearing y on the floor has no lasting effect because the bob overwrites
                // velocity.y a few lines later.
                if (_controler2D.collisions.below)
                {
                    velocity.y = 0f;
                }


                // On a right wall the boss turns to face left (scale 1), away from the wall. Only
                // a dash into a right wall shakes the screen.
                if (_controler2D.collisions.right)
                {
                    velocity.x = 0f;
                    transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                    if (dashSpeed == true)
                    {
                        dashSpeed = false;
                        ShakeTheScreen();
                    }
                }
                else if (_controler2D.collisions.left)
                {
                    // On a left wall the horizontal facing is flipped rather than set, so the
                    // result depends on the scale the boss had.
                    velocity.x = 0f;
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    if (dashSpeed == true)
                    {
                        dashSpeed = false;
                    }

                    //change direction
                }

                // The bob advances 0.005 per 0.018 s. At frequency 20 one cycle takes about 1.1 s.
                elapsedTime += 0.005f * delta / 0.018f;
                // Sine bob: with magnitude 0.5 the value swings between -0.5 and 0.5 and is used
                // as a vertical velocity, not a position.
                float yoffset = transform.up.y * Mathf.Sin(elapsedTime * frequency) * magnitude;


                velocity.y = yoffset;




                // Attacks start only within 4 units of the player and only once the previous
                // attack's delay has ended; both flags flip in the same frame, so one attack
                // starts at a time.
                if (distance < 4 && canAttack)
                {
                    canAttack = false;
                    isAttacking = true;
                    // PickNumber(7) yields 1–6, matching the six attack flags.
                    attackPhase = PickNumber(7);

                    AttackState(attackPhase);

                    if (attack1 == true)
                    {
                        attack1 = false;
                        StartCoroutine(AttackOne());
                    }
                    else if (attack2 == true)
                    {
                        attack2 = false;
                        StartCoroutine(AttackTwo());
                    }
                    else if (attack3 == true)
                    {
                        attack3 = false;
                        StartCoroutine(AttackThree());
                    }
                    else if (attack4 == true)
                    {
                        attack4 = false;
                        StartCoroutine(AttackFour());
                    }
                    else if (attack5 == true)
                    {
                        attack5 = false;
                        StartCoroutine(AttackFive());
                    }
                    else if (attack6 == true)
                    {
                        attack6 = false;
                        StartCoroutine(AttackSix());
                    }
                }

                // Gravity (-24 with the defaults) is added on top of the bob only while gravityOn
                // is set.
                if (gravityOn)
                {
                    velocity.y += gravity * delta;

                }

                // A hit that pushes the boss into a side wall cancels whatever is running and
                // starts the escape teleport.
                if (_controler2D.collisions.right || _controler2D.collisions.left)
                {
                    if (wasHit == true)
                    {
                        StopAllCoroutines();
                        StartCoroutine(AvoidDamage());
                    }
                }


                if (canMove == true)
                {
                    if (!dashSpeed)
                    {
                        // Horizontal speed follows facing: scale.x 1 gives -walkingSpeed
                        // (leftward), -1 gives rightward; a dash makes it 3 × walkingSpeed.
                        velocity.x = transform.localScale.x * -walkingSpeed;
                    }
                    else
                    {
                        velocity.x = transform.localScale.x * -walkingSpeed * 3;
                    }
                }
                else
                {
                    // Clearing both axes also cancels the bob, so the boss hangs still while an
                    // attack moves it directly.
                    velocity = Vector2.zero;
                }

                // Velocity is in units per second; multiplying by delta turns it into this frame's
                // displacement.
                _controler2D.Move(velocity * delta, false);
                // The Fly animation is reapplied every frame outside attacks, so attack coroutines
                // must keep isAttacking set to hold their own animation states.
                if (gravityOn == false && !isAttacking)
                {
                    anim.SetInteger("State", (int)CurrentAttack.Fly);
                }
            }
        }
    }
}
