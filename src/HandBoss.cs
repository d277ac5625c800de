/*
 * Two-handed boss controller that stays disabled after Start registers it, and on each enable
 * plays an intro and then runs an endless chain of coroutines. Every stage repeats three times,
 * counted down in HandAttackTime. The chain cycles HandAttack1, HandAttack2, HandAttack3 and
 * FaceAttack, then returns to HandAttack1, with a dip, a laugh and a single energy ball between
 * stages. Hand attacks run on the BigHand objects and skip any hand that is inactive. Update keeps
 * the health bar current and, once both hands are inactive, halts the chain and switches the head
 * to a sine-wave walk through Controller2D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HandBoss : MonoBehaviour {

    [Header("FX")]
    public AudioClip LaughFx;

    [Header("Right Hand Boss")]
    public BigHand _rightBigHand;

    [Header("Left Hand Boss")]
    public BigHand _leftBigHand;

    /// <summary>
    /// Scaled on x between 0 and 1 to show remaining health; which tagged image it is depends on
    /// boss-rush mode.
    /// </summary>
    Image BossLifeBarFill;

    /// <summary>
    /// Stays null in boss rush because Awake only looks it up outside that mode, which is why
    /// OnDisable checks it.
    /// </summary>
    LevelFinishOrb _levelFinisheOrb;

    [Header("Attacks")]
    public GameObject EnergyBall;
    public float XaxisSpeed;
    public float walkingSpeed;

    Vector3 velocity;
    Vector3 direction;

    List<int> randomNumbers = new List<int>();

    public int attackPhase;
    float elapsedTime;
    bool isAttacking;

    /// <summary>
    /// Resting point of the head, set in Awake to 3 units above the spawn; attacks dip
    /// positionAdjustment (9) units below it.
    /// </summary>
    Vector2 StartingPosition = new Vector2(0, 0);

    Controller2D _controller;
    SpriteRenderer _spriteRenderer;
    BoxCollider2D _boxCollider2D;
    SpriteTrail myTrail;
    Player _player;

    Animator anim;
    EnemyHealthManager _enemyHealthManager;
    SWS.splineMove _splineMove;

    public float frequency = 20f;
    public float magnitude = 0.5f;

    /// <summary>
    /// Rounds left in the current stage; each stage decrements it first and hands over to the next
    /// stage when it drops below 1, so 3 gives three rounds per stage.
    /// </summary>
    int HandAttackTime = 3;
    int FaceAttackInt;

    float positionAdjustment = 9f;

    bool bothHandsAround = true;

    void Awake() {

        _splineMove = GetComponent<SWS.splineMove>();

        StartingPosition = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);

        if (SavedGameData.instance.IsBossRush == false) {
            _levelFinisheOrb = FindObjectOfType<LevelFinishOrb>();
            // The orb is enabled as a component, but its GameObject is hidden until OnDisable
            // shows it when the boss is defeated.
            _levelFinisheOrb.enabled = true;
            _levelFinisheOrb.gameObject.SetActive(false);
        }

        myTrail = GetComponent<SpriteTrail>();
        myTrail.DisableTrail();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _controller = GetComponent<Controller2D>();
        _player = FindObjectOfType<Player>();
        anim = gameObject.GetComponent<Animator>();
        _enemyHealthManager = GetComponent<EnemyHealthManager>();


        //ObjectPooling
        PoolManager.instance.CreatePool(EnergyBall, 10);
    }

    void Start() {
        walkingSpeed = XaxisSpeed;

        if (SavedGameData.instance.IsBossRush == false) {
            BossLifeBarFill = GameObject.FindGameObjectWithTag("BossLifeBarFill").GetComponent<Image>();
            // The bar starts empty and hidden; ActivateDelay shows it and FillHealthBar grows it.
            BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
            BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        }
        else {
            BossLifeBarFill = GameObject.FindGameObjectWithTag("handLife").GetComponent<Image>();
            BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
            BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        }

        MainGameManager.instance.AddEnemyToList(gameObject);
        // Registers the boss, then disables it so the fight starts only when something re-enables
        // it and OnEnable runs ActivateDelay.
        gameObject.SetActive(false);
    }

    IEnumerator ActivateDelay() {

        // Intro order: lock the player, bring the hands in, laugh, then reveal and fill the bar
        // while the head dips 9 units; after 2 s, release the player, lift the head and hands back
        // and start the first stage.
        _player.DisablePlayerMovement = true;
        _player.GodMode = false;
        SavedGameData.instance.bossIsActive = true;

        yield return new WaitForSeconds(.5f);

        _rightBigHand.MoveHandsToPosition();
        _leftBigHand.MoveHandsToPosition();

        yield return new WaitForSeconds(.5f);

        BetterSoundManager.instance.PlaySoundFx(LaughFx);

        BossLifeBarFill.transform.parent.gameObject.SetActive(true);
        StartCoroutine(FillHealthBar());
        StartCoroutine(MoveOverSeconds(gameObject,
            new Vector3(StartingPosition.x, StartingPosition.y - positionAdjustment, 0f), 1f));

        isAttacking = true;
        anim.SetInteger("State", 0);

        yield return new WaitForSeconds(2);

        _player.DisablePlayerMovement = false;
        StartCoroutine(MoveOverSeconds(gameObject,
            new Vector3(StartingPosition.x, StartingPosition.y, 0f), 1f));

        _rightBigHand.MoveHandsToStartingPosition();
        _leftBigHand.MoveHandsToStartingPosition();

        isAttacking = false;

        StartCoroutine(HandAttack1());

    }

    void OnEnable() {
        StartCoroutine(ActivateDelay());     
    }

    void OnDisable() {
        _player.DisablePlayerMovement = false;
        SavedGameData.instance.bossIsActive = false;

        // Only a defeat (health at or below 0) hides the hands and reveals the finish orb; the orb
        // step is skipped in boss rush, where no orb was found.
        if (_enemyHealthManager.CurrentenemyHealth <= 0f) {
            _leftBigHand.gameObject.SetActive(false);
            _rightBigHand.gameObject.SetActive(false);
            if (_levelFinisheOrb != null) {
                _levelFinisheOrb.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Adds the frame time each frame, so the bar fills over about one second; the last step can
    /// overshoot 1 slightly, e.g. 0.99 plus a 0.02 frame gives 1.01.
    /// </summary>
    IEnumerator FillHealthBar() {
        float progress = 0;
        while (progress < 1) {
            progress += 1 * Time.deltaTime;
            BossLifeBarFill.rectTransform.localScale = new Vector3(progress, 1, 1);
            yield return new WaitForEndOfFrame();
        }
    }

    void UpdateHealthBar() {
        // Fraction of health left, e.g. 30 of 100 gives an x scale of 0.3; Update calls this only
        // on hurt frames.
        float newhealth = _enemyHealthManager.CurrentenemyHealth / _enemyHealthManager.enemyHealth;
        BossLifeBarFill.rectTransform.localScale = new Vector3(newhealth, 1, 1);
    }

    IEnumerator FireProjectile(float delay, float projectileCount) {
        // Waits delay before each shot, so (0.6, 1) fires one ball 0.6 s after the call, spawned
        // from the pool at the head's position and rotation.
        for (int i = 0; i < projectileCount; i++) {
            yield return new WaitForSeconds(delay);
            PoolManager.instance.ReuseObject(EnergyBall, this.transform.position, this.transform.rotation, 1f);
        }
    }


    //Hand attacks

    IEnumerator HandAttack1() {

        // Counted down before the attack, so starting from 3 this stage runs three times: at 2 and
        // 1 it restarts, and at 0 it moves on.
        HandAttackTime--;

        yield return new WaitForSeconds(.3f);

        // A hand that is no longer active simply skips its part of the attack.
        if (_leftBigHand.gameObject.activeInHierarchy) {
            StartCoroutine(_leftBigHand.LeftHandAttack1());
        }

        if (_rightBigHand.gameObject.activeInHierarchy) {
            StartCoroutine(_rightBigHand.RightHandAttack1());
        }   

        yield return new WaitForSeconds(1.5f);

        isAttacking = false;

        // Between stages the head dips, laughs, fires one energy ball and rises again, and the
        // next stage starts with the counter reset to 3.
        if (HandAttackTime < 1) {
            HandAttackTime = 3;
            StartCoroutine(MoveOverSeconds(gameObject,
            new Vector3(StartingPosition.x, StartingPosition.y - positionAdjustment, 0f), 1f));

            yield return new WaitForSeconds(0.5f);
            BetterSoundManager.instance.PlaySoundFx(LaughFx);
            StartCoroutine(FireProjectile(.6f, 1));
            yield return new WaitForSeconds(1f);

            StartCoroutine(MoveOverSeconds(gameObject,
                new Vector3(StartingPosition.x, StartingPosition.y, 0f), 1f));
            StartCoroutine(HandAttack2());
        }
        else {
            StartCoroutine(HandAttack1());
        }
    } 

    IEnumerator HandAttack2() {

        HandAttackTime--;

        yield return new WaitForSeconds(.3f);

        if (_leftBigHand.gameObject.activeInHierarchy) {
            StartCoroutine(_leftBigHand.LeftHandAttack2());
        }

        if (_rightBigHand.gameObject.activeInHierarchy) {
            StartCoroutine(_rightBigHand.RightHandAttack2());
        }

        yield return new WaitForSeconds(1.5f);

        isAttacking = false;

        if (HandAttackTime < 1) {
            HandAttackTime = 3;
            StartCoroutine(MoveOverSeconds(gameObject,
            new Vector3(StartingPosition.x, StartingPosition.y - positionAdjustment, 0f), 1f));

            yield return new WaitForSeconds(0.5f);
            BetterSoundManager.instance.PlaySoundFx(LaughFx);
            StartCoroutine(FireProjectile(.6f, 1));
            yield return new WaitForSeconds(1f);

            StartCoroutine(MoveOverSeconds(gameObject,
                new Vector3(StartingPosition.x, StartingPosition.y, 0f), 1f));
            StartCoroutine(HandAttack3());
        }
        else {
            StartCoroutine(HandAttack2());
        }       
    }

    IEnumerator HandAttack3() {

        HandAttackTime--;

        yield return new WaitForSeconds(.3f);

        if (_leftBigHand.gameObject.activeInHierarchy) {
            StartCoroutine(_leftBigHand.LeftHandAttack3());
        }

        if (_rightBigHand.gameObject.activeInHierarchy) {
            StartCoroutine(_rightBigHand.RightHandAttack3());
        }

        yield return new WaitForSeconds(1.5f);

        isAttacking = false;

        if (HandAttackTime < 1) {
            HandAttackTime = 3;
            StartCoroutine(MoveOverSeconds(gameObject,
            new Vector3(StartingPosition.x, StartingPosition.y - positionAdjustment, 0f), 1f));

            yield return new WaitForSeconds(0.5f);
            BetterSoundManager.instance.PlaySoundFx(LaughFx);
            StartCoroutine(FireProjectile(.6f, 1));
            // This stage waits only 0.5 s after firing, unlike the 1 s of the earlier stages,
            // before rising and starting FaceAttack.
            yield return new WaitForSeconds(.5f);

            StartCoroutine(MoveOverSeconds(gameObject,
                new Vector3(StartingPosition.x, StartingPosition.y, 0f), 1f));
            StartCoroutine(FaceAttack());
        }
        else {
            StartCoroutine(HandAttack3());
        }    
    }   

    IEnumerator FaceAttack() {

        HandAttackTime--;

        // Both hands are drawn to the head's resting point while the head dips, ahead of the face
        // charge.
        StartCoroutine(_rightBigHand.MoveOverSeconds(_rightBigHand.gameObject,
    new Vector3(StartingPosition.x, StartingPosition.y, 0f), 1f));

        StartCoroutine(_leftBigHand.MoveOverSeconds(_leftBigHand.gameObject,
            new Vector3(StartingPosition.x, StartingPosition.y, 0f), 1f));

        StartCoroutine(MoveOverSeconds(gameObject,
            new Vector3(StartingPosition.x, StartingPosition.y - positionAdjustment, 0f), 1f));

        float attackDuration = 0;

        // A local that shadows the public attackPhase field; since PickNumber draws from a bag of
        // 3, three consecutive FaceAttack rounds drawn from a fresh bag use each path once, in
        // random order.
        int attackPhase = PickNumber(3);

        yield return new WaitForSeconds(0.5f);

        BetterSoundManager.instance.PlaySoundFx(LaughFx);

        yield return new WaitForSeconds(0.5f);

        myTrail.EnableTrail();
        isAttacking = true;
        anim.SetInteger("State", 1);

        yield return new WaitForSeconds(0.7f);

        anim.SetInteger("State", 2);

        // The bag pick chooses the path.
        if (attackPhase == 0) {
            _splineMove.pathContainer = SWS.WaypointManager.Paths["F-First"];
            // The chosen duration is how long the spline runs before Stop is called below.
            attackDuration = 6.4f;
            FaceAttackInt = 1;
        }
        else if (attackPhase == 1) {
            _splineMove.pathContainer = SWS.WaypointManager.Paths["F-Second"];
            attackDuration = 6.6f;
            FaceAttackInt = 2;
        }
        else if (attackPhase == 2) {
            _splineMove.pathContainer = SWS.WaypointManager.Paths["F-Third"];
            attackDuration = 4.7f;
            FaceAttackInt = 0;
        }

        _splineMove.moveToPath = true;
        _splineMove.StartMove();

        yield return new WaitForSeconds(attackDuration);

        _splineMove.Stop();

        // The head then spends 0.5 s heading back along the F-Start path before stopping, with the
        // trail turned off and the animation back to idle.
        _splineMove.pathContainer = SWS.WaypointManager.Paths["F-Start"];
        _splineMove.moveToPath = true;
        _splineMove.StartMove();

        yield return new WaitForSeconds(.5f);

        myTrail.DisableTrail();
        anim.SetInteger("State", 0);
        _splineMove.Stop();
        isAttacking = false;

        if (HandAttackTime < 1) {
            HandAttackTime = 3;
            StartCoroutine(MoveOverSeconds(gameObject,
            new Vector3(StartingPosition.x, StartingPosition.y - positionAdjustment, 0f), 1f));

            yield return new WaitForSeconds(0.5f);
            BetterSoundManager.instance.PlaySoundFx(LaughFx);
            StartCoroutine(FireProjectile(.6f, 1));
            yield return new WaitForSeconds(.5f);

            StartCoroutine(MoveOverSeconds(gameObject,
                new Vector3(StartingPosition.x, StartingPosition.y, 0f), 1f));
            StartCoroutine(HandAttack1());
        }
        else {
            StartCoroutine(FaceAttack());
        }
    }  

    void Update() {
        // Rotation is reset every frame, even when paused, so the head never tilts; this also
        // keeps transform.up.y at 1 for the wave below.
        transform.rotation = Quaternion.identity;
        if (PauseManager.instance.gameIsPaused == false) {

            if (_enemyHealthManager.isHurt) {
                UpdateHealthBar();
            }

            if (bothHandsAround) {
                // One-time switch: with both hands gone, every running coroutine on the boss
                // stops, including the attack chain, any movement lerp and the bar fill, and later
                // frames take the wander branch.
                if (_leftBigHand.gameObject.activeInHierarchy == false && _rightBigHand.gameObject.activeInHierarchy == false) {
                    bothHandsAround = false;
                    StopAllCoroutines();
                    isAttacking = false;
                    _splineMove.Stop();
                    myTrail.DisableTrail();
                }
            }
            else if (isAttacking == false) {
                float deltaTime = Time.deltaTime;


                if (_enemyHealthManager.isHurt) {
                    _splineMove.Stop();
                    isAttacking = false;

                    // Faces the player on a hurt frame; the sign of the x scale then sets the walk
                    // direction below, e.g. -3 with walkingSpeed 2 gives velocity.x 6.
                    if (_player.transform.position.x < transform.position.x) {
                        transform.localScale = new Vector3(-3, 3, 1);

                    }
                    else if (_player.transform.position.x > transform.position.x) {
                        transform.localScale = new Vector3(3, 3, 1);
                    }
                }

                // Hitting a wall flips the x scale, which reverses the velocity.x computed a few
                // lines down.
                if (_controller.collisions.right || _controller.collisions.left) {
                    velocity.x = 0f;
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
                }

                // The phase grows 0.005 per 0.018 s of time, e.g. 0.01 for a 0.036 s frame; y is
                // sin(phase × frequency) × magnitude.
                elapsedTime += 0.005f * deltaTime / 0.018f;
                float yValue = transform.up.y * Mathf.Sin(elapsedTime * frequency) * magnitude;
                velocity.y = yValue;
                velocity.x = -(transform.localScale.x * walkingSpeed);
                _controller.Move(velocity * deltaTime);
            }
        }
    }

    /// <summary>
    /// Draws without replacement: an empty bag is refilled with 0 to maxNum-1, then one random
    /// entry is removed and returned, so maxNum 3 yields a permutation of 0, 1, 2 over three calls.
    /// </summary>
    int PickNumber(int maxNum) {
        int randomIndex, chosenVal;

        if (randomNumbers.Count <= 0) {
            randomNumbers.Clear();
            for (int i = 0; i < maxNum; i++) {
                randomNumbers.Add(i);
            }
        }

        randomIndex = Random.Range(0, randomNumbers.Count);
        chosenVal = randomNumbers[randomIndex];
        randomNumbers.RemoveAt(randomIndex);

        return chosenVal;
    }

    /// <summary>
    /// Lerps by elapsed/seconds from objectToMove's starting position, e.g. half way after 0.5 of 1
    /// s, then snaps to end so the last frame lands exactly; the position written is this
    /// component's transform.
    /// </summary>
    public IEnumerator MoveOverSeconds(GameObject objectToMove, Vector3 end, float seconds) {
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        while (elapsedTime < seconds) {
            transform.position = Vector3.Lerp(startingPos, end, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        transform.position = end;
    }

    

}
