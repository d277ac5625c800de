/*
 * Runs a ghost boss fight: on enable an intro locks player movement, plays sounds and animations
 * and fills the boss health bar, then an endless loop of attacks sends the boss along spline
 * paths. Each attack picks one of three paths in shuffled order, then returns along the Start
 * path; while isAttacking is false, Update makes the boss bob vertically and drift sideways
 * through Controller2D. The health bar is redrawn while the boss is hurt, and OnDisable releases
 * the player and, outside boss rush, reveals the level finish orb once health is at or below zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;
using UnityEngine.UI;

public class GhostBoss : MonoBehaviour {
    public AudioClip LaughFx;
    public AudioClip SpikeFx;   
    Image BossLifeBarFill;
    //Collect random number List
	List<int> randomNumbers = new List<int>();
    LevelFinishOrb _levelFinisheOrb;
    public float XaxisSpeed;
    public float walkingSpeed;
    Vector3 velocity;    
    Vector3 direction;		//direction to move.	
    public int attackPhase = 0;
	float elapsedTime;
    bool isAttacking = false;

	Controller2D _controller;
	SpriteRenderer _spriteRenderer;
	BoxCollider2D _boxCollider2D;
    SpriteTrail myTrail;
    Player _player;
    Animator anim;
    EnemyHealthManager _enemyHealthManager;
	public float frequency = 20.0f;  // Speed
	public float magnitude = 0.5f;   // Magnitude

	Vector2 StartingPosition = new Vector2(0,0);

    splineMove _splineMove;

    void Awake(){
        _splineMove = GetComponent<splineMove>();
        StartingPosition = transform.position;
        // In boss rush the orb reference stays null, so OnDisable skips showing it.
        if (SavedGameData.instance.IsBossRush == false)
        {
            _levelFinisheOrb = FindObjectOfType<LevelFinishOrb>();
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
    }
	// Use this for initialization
	void Start () {        
        walkingSpeed = XaxisSpeed;
        BossLifeBarFill = GameObject.FindGameObjectWithTag("BossLifeBarFill").GetComponent<Image>();
        BossLifeBarFill.rectTransform.localScale = new Vector3(0, 1, 1);
        BossLifeBarFill.transform.parent.gameObject.SetActive(false);
        MainGameManager.instance.AddEnemyToList(this.gameObject);
        // Because Unity stops a deactivated object's coroutines, the intro started by the first
        // OnEnable halts here, and OnDisable undoes its player lock and boss flag.
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Timeline: 1 s idle, laugh, 0.3 s, spike sound, 0.4 s, attack pose and bar fill, 1 s, idle
    /// with the player free, 0.4 s, first attack cycle; isAttacking stays true so Update does not
    /// move the boss.
    /// </summary>
    IEnumerator ActivateDelay()
    {
        
        isAttacking = true;
        anim.SetInteger("State", 0);
        
        _player.DisablePlayerMovement = true;
        SavedGameData.instance.bossIsActive = true;
        yield return new WaitForSeconds(1f);


        BetterSoundManager.instance.PlaySoundFx(LaughFx);
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(.3f);

        BetterSoundManager.instance.PlaySoundFx(SpikeFx);
        yield return new WaitForSeconds(.4f);

        anim.SetInteger("State", 2);

        BossLifeBarFill.transform.parent.gameObject.SetActive(true);
		StartCoroutine(FillHealthBar());
        yield return new WaitForSeconds(1);

        anim.SetInteger("State", 0);
        _player.DisablePlayerMovement = false;
        yield return new WaitForSeconds(.4f);

        isAttacking = false;
        StartCoroutine(AttackCoolDown());
    }
    void OnEnable(){
        StartCoroutine(ActivateDelay());
    }
    void OnDisable(){
        _player.DisablePlayerMovement = false;
        SavedGameData.instance.bossIsActive = false;
        if (_enemyHealthManager.CurrentenemyHealth <= 0 && _levelFinisheOrb != null)
        {
            _levelFinisheOrb.gameObject.SetActive(true);
        }
  

    }

    /// <summary>
    /// Adds deltaTime each frame, so the bar grows from 0 to full in about one second.
    /// </summary>
    IEnumerator FillHealthBar()
    { //fill bar when boss activates.        
        float progress = 0;
        while (progress < 1f)
        {
            progress += 1 * Time.deltaTime;
            BossLifeBarFill.rectTransform.localScale = new Vector3(progress, 1, 1);
            yield return new WaitForEndOfFrame();
        }
    }

    void UpdateHealthBar()
    {
        // Health fraction 3 of 6 gives a bar scale of 0.5.
        float amountToFill = _enemyHealthManager.CurrentenemyHealth / _enemyHealthManager.enemyHealth;
        BossLifeBarFill.rectTransform.localScale = new Vector3(amountToFill, 1, 1);

    }

    

    /// <summary>
    /// One cycle lasts about 3 + 0.7 + path time + 2 seconds, e.g. 12.1 s for First; it restarts
    /// itself at the end, and isAttacking is false only during the opening 3 s wait, when Update's
    /// hovering runs.
    /// </summary>
    IEnumerator AttackCoolDown(){
        float attackDuration = 0;
        int attackPhase = PickNumber(3);
        yield return new WaitForSeconds(3f);
        myTrail.EnableTrail();
        isAttacking = true;
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(.3f);
        BetterSoundManager.instance.PlaySoundFx(SpikeFx);
        yield return new WaitForSeconds(.4f);
        anim.SetInteger("State", 2);
        if(attackPhase == 0){
            _splineMove.pathContainer = WaypointManager.Paths["First"];
            attackDuration = 6.4f;
        }
        else if(attackPhase == 1){
            _splineMove.pathContainer = WaypointManager.Paths["Second"];
            attackDuration = 6.6f;
        }
        else if(attackPhase == 2){
            _splineMove.pathContainer = WaypointManager.Paths["Third"];
            attackDuration = 4.7f;
        }

        _splineMove.moveToPath = true;
        _splineMove.StartMove();
        yield return new WaitForSeconds(attackDuration);

        // After the path time the boss follows Start for 2 s before stopping.
        _splineMove.Stop();
        _splineMove.pathContainer = WaypointManager.Paths["Start"];
        _splineMove.moveToPath = true;
        _splineMove.StartMove();        
        yield return new WaitForSeconds(2f);

        myTrail.DisableTrail();
        anim.SetInteger("State", 0);
        _splineMove.Stop();

        isAttacking = false;
        StartCoroutine(AttackCoolDown());
    }

    /// <summary>
    /// Draws without repeats: for 3 the list refills to 0,1,2 when empty and each draw removes its
    /// pick, so every three calls return each phase once.
    /// </summary>
    int PickNumber(int maxNum)
    {
        
        if (randomNumbers.Count <= 0)
        {
            randomNumbers.Clear();
            for (int i = 0; i < maxNum; i++)
            {
                randomNumbers.Add(i);
            }
        }
        int randomIndex = Random.Range(0, randomNumbers.Count);
        int opt = randomNumbers[randomIndex];
        randomNumbers.RemoveAt(randomIndex);

        return opt;
    }

    void Update()
    {
        if (!PauseManager.instance.gameIsPaused)
        {
            if (_enemyHealthManager.isHurt)
            {
                UpdateHealthBar();
              
            }
            // Forces rotation to the identity every frame regardless of what the spline mover set.
            transform.rotation = Quaternion.identity;
            if (!isAttacking)
            {

                float deltaTime = Time.deltaTime;

                // When hurt outside an attack, spline movement stops and the boss takes scale -1
                // if the player is to the left, 1 if to the right.
                if (_enemyHealthManager.isHurt == true)
                {
                    _splineMove.Stop();
                    isAttacking = false;

                    if (_player.transform.position.x < transform.position.x)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else if (_player.transform.position.x > transform.position.x)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                }

                // On a side wall the boss reverses its scale, which flips the sign of the next
                // velocity.x.
                if (_controller.collisions.right == true || _controller.collisions.left == true)
                {
                    velocity.x = 0;
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
                }


                // Advances the bob by 0.005 per 0.018 s; with frequency 20 and magnitude 0.5 the
                // vertical speed swings between -0.5 and 0.5.
                elapsedTime += 0.005f * deltaTime / 0.018f;
                float yPos = transform.up.y * Mathf.Sin(elapsedTime * frequency) * magnitude;
                velocity.y = yPos;
                // Horizontal speed is -walkingSpeed times scale, so scale -1 with walkingSpeed 2
                // gives +2.
                velocity.x = transform.localScale.x * -walkingSpeed;

                _controller.Move(velocity * deltaTime, false);
            }

        }
    }

}
