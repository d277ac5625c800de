using System.Collections;
using System.Collections.Generic;
using UnityEngine;
    //Allows the player to pick up different power ups as it hits the detection box
    public class PowerUp : MonoBehaviour {


    //The Sound that will be heard when The Item has been collected
    public AudioClip pickUpFx;
    //The appearance of the power up 
    public Sprite powerUpSprite;
    public Sprite AmmoSprite;
    //variables and reference to child scripts 
    public bool isAmmo;
    private Animator anim;
    private SpriteRenderer _spriteRenderer;
    private Controller2D _controller2D;
    private BoxCollider2D _boxCollider2D;
    private Player _player;

    private bool isActive;
    private bool powerTaken;
    private bool isHealth;
        //Index value of the Weapons and Power ups
        public int SubWeaponType;

        //How fast the item will be thrown out on start
        public float XaxisSpeed;
        //Gravity on the Power up 
        public float GravityForce = 3;
        public float timeToJumpApex = 0.5f;
        //Dynamic Gravity variable that will prevent the power up from floating away
        private float gravity;
        //Velocity applied to the Power up prefab when active
        public Vector3 velocity;

        private void Start()
            {
                // Start runs once, so these lookups and the gravity value are fixed for the life
                // of the object; the Player must already exist in the scene or Activate will fail
                // on _player.
                _player = FindObjectOfType<Player>();
                _boxCollider2D = GetComponent<BoxCollider2D>();
                anim = GetComponent<Animator>();

                _spriteRenderer = GetComponent<SpriteRenderer>();
                _controller2D = GetComponent<Controller2D>();
        //Sets up the dynamic gravity so that it will prevent the Power up from floating away
                gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
                //If no sprite is as the ammo sprite it will set as a health pick up
                if (AmmoSprite == null)
                    {
                        // With no ammo sprite the pickup never swaps to ammo, so a health pickup
                        // always keeps its own sprite and type.
                        isHealth = true;
                    }
                ///Adds the power up to the main manager class that handles what happens to de-spawning, and adding into the world
                MainGameManager.instance.AddPowerUpPlatformsToList(gameObject);
        //It is then placed in an inactive state 
                gameObject.SetActive(false);
            }

        //Plays when the power up has been turned active.
        private void OnEnable()
            {
            //Will de-spawn if the player has reached and taken the Power up once.
                if (powerTaken)
                    {
                        // powerTaken is never reset, so once collected or timed out this pickup
                        // disables itself on every later enable and never shows again.
                        gameObject.SetActive(false);
                    }
            }

        //Plays when the object is de-spawned
        private void OnDisable()
            {
            }

        //Function that is called From the Main Manager when Platform turns Active
        public void Activate()
            {
                //Checks if the Arua has not started promping the power up to bob
                //This is accomplished by a box collider on the main camera
                if (!isActive)
                    {
                        // The animator is turned off so it does not overwrite the scale that the
                        // Scale coroutine writes each frame.
                        anim.enabled = false;
                        StartCoroutine(Scale());
                        //System to prevent the player from gaining the same power up if it is currently already selected.
                        //Will then change the Power up to the Ammo version
                        if (_player.currentSubWeapon == SubWeaponType && !isHealth)
                            {
                                // Type 4 turns the pickup into ammo when the player already holds
                                // this sub-weapon; the collider is refitted to the ammo sprite so
                                // the pickup area matches what is drawn.
                                SubWeaponType = 4;
                                _boxCollider2D.offset = AmmoSprite.bounds.center;
                                _boxCollider2D.size = AmmoSprite.bounds.size;
                                _spriteRenderer.sprite = AmmoSprite;
                            }
                        else
                            {
                                _boxCollider2D.offset = powerUpSprite.bounds.center;
                                _boxCollider2D.size = powerUpSprite.bounds.size;
                                _spriteRenderer.sprite = powerUpSprite;
                            }

                        // isActive is only set once here, so calling Activate again does not
                        // restart the pulse or the four second timer.
                        isActive = true;
                        StartCoroutine(RemoveAfterDelay());
                    }
            }

        //Constant scaling of the power up so that it applies an easy to see power up prompt for the player.
        private IEnumerator Scale()
            {
                // Pulses the scale between about 1 and 1.8 at 2.5 units per second, so one grow or
                // shrink leg of 0.8 takes about 0.32 seconds.
                float value = transform.localScale.x;
                bool valueChange = false;
                while (gameObject.activeInHierarchy)
                    {
                        if (!valueChange)
                            {
                                value += 2.5f * Time.deltaTime;
                                transform.localScale = new Vector3(value, value, 1);
                            }
                        else
                            {
                                value -= 2.5f * Time.deltaTime;
                                transform.localScale = new Vector3(value, value, 1);
                            }
                        yield return new WaitForEndOfFrame();
                        if (value < 1f)
                            {
                                valueChange = false;
                            }

                        else if (value > 1.8f)
                            {
                                valueChange = true;
                            }
                    }
            }

        //If the player hasn't found the power up, it will be disabled after 4 seconds
        private IEnumerator RemoveAfterDelay()
            {
                // The countdown starts from Activate; disabling the object stops this coroutine,
                // and powerTaken still blocks any later reuse.
                yield return new WaitForSeconds(4f);
        //Will plays to the system that the power up it not available
                powerTaken = true;
                gameObject.SetActive(false);
            }

        /// <summary>
        /// Stay rather than Enter lets a player already standing inside the box collect the item as
        /// soon as it becomes active.
        /// </summary>
        private void OnTriggerStay2D(Collider2D col)
            {
                //Checks if the Power up is active, and if the player as hit the actual prompt so that the effects can take play on the player 
                if (isActive && col.gameObject.tag == "Player" && !powerTaken)
                    {
                        BetterSoundManager.instance.PlaySoundFx(pickUpFx);
                        _player.ChangeSubWeapon(SubWeaponType);
                        powerTaken = true;
                        gameObject.SetActive(false);
                    }
            }

        private void Update()
            {
                //This function is called as soon as the Item hits the ground, constant gravitational force to keep the item from floating 
                if (isActive)
                    {
                        float deltaTime = Time.deltaTime;
                        velocity.y += gravity * deltaTime;
                        // Velocity is cleared once grounded so gravity does not keep building
                        // while resting.
                        if (_controller2D.collisions.below)
                            {
                                velocity.y = 0;
                            }
                        _controller2D.Move(velocity * deltaTime);
                    }
            }
    }
