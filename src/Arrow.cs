using System.Collections;
using UnityEngine;
    //Controls The Arrow Projectiles that is fired by the Enemies
    public class Arrow : MonoBehaviour {
    //The Animation and Sounds that will play 
    private Animator anim;
    private SpriteRenderer _spriteRenderer;
    public AudioClip impactFx;
    //Handles the force applied by gravity
    private float gravity;
    //The force at which the arrow will be launched by the archer who fired it.


    public float ThrowPower;
    //Dynamic Velocity that is calculated by the direction the enemy and distance from the player
    private Vector2 velocity;
    //Directionally gets the x and y axis the player was from the enemy
    private Vector2 direction;
    //Variable that will prevent the arrow from continues calculating when the arrow is fired
    private bool firedArrow;
    //Sprite on a separate Gameobject to get a nice rotation effect without the persona's collider rotating
    public GameObject ChildSprite;

    private Player _player;
        //Gravity force applied to the arrow while it flies
   
        public float GravityForce = 4;
        //Time the arrow takes to reach the top of its arc
        public float timeToJumpApex = 0.4f;

        //Bool checks to prevent the arrow from firing off in mid-air 
        private bool isActive = true;

        private void Awake()
            {
            }

        //Variables set once at the beginning of the game-load
        private void Start()
            {
                // The animator is read from ChildSprite, so ChildSprite must be assigned before
                // Start runs.
                anim = ChildSprite.GetComponent<Animator>();
                _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
                _player = FindObjectOfType<Player>();
                //gravity is dynamically seated by the length and time of the jump 
                gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);
                //The Arrow is then added to the main manager function that handles the despawning 
                MainGameManager.instance.AddProjectileToList(gameObject);
            }

        private void OnEnable()
            {
                // Resetting firedArrow means the launch velocity is worked out again each time a
                // pooled arrow is reused.
                isActive = true;
                firedArrow = false;
            }

        //Plays when the arrow is disabled and returned to the object pool
        private void OnDisable()
            {
                //Sets all check variables to false automatically when the ammo is de-activated.
                isActive = false;
                //Velocity is restarted so that when the ammo spawns the animation doesn't repeatedly go off from the previous animations being played.
                velocity = Vector2.zero;
            }

        public void Damage(float dmg)
            {
            }

        //Trigger check that will call the player to be hit by the bullet.
        private void OnTriggerEnter2D(Collider2D col)
            {
                if (isActive)
                    {
                        if (col.gameObject.tag == "Player")
                            {
                                // Damage is sent upwards so a script on a parent of the hit
                                // collider receives it; isActive is then cleared so one arrow hits
                                // only once.
                                col.SendMessageUpwards("Damage", 20);
                                {
                                    if (isActive)
                                        {
                                            isActive = false;
                                            StartCoroutine(DisableObjectAfterDead());
                                        }
                                }
                            }
                        //This will catch if the ammo has hit an object if the player as opened fire.
                        if (col.gameObject.tag == "AttackTrigger" && isActive)
                            {
                                isActive = false;
                                StartCoroutine(DisableObjectAfterDead());
                            }
                        //This will also disable the bullets is they collide with another projectile
                        if (col.gameObject.tag == "Projectiles" && isActive)
                            {
                                isActive = false;
                                StartCoroutine(DisableObjectAfterDead());
                            }
                    }
            }

        /// <summary>
        /// Velocity is zeroed so the arrow stops while the 0.3 second impact animation plays, then
        /// returns to the pool.
        /// </summary>
        private IEnumerator DisableObjectAfterDead()
            {
                //Simple Animations that will play when attack and an event to play the disabling sound 
                BetterSoundManager.instance.PlaySoundFx(impactFx);
                anim.SetInteger("State", 1);

                velocity = Vector2.zero;
                yield return new WaitForSeconds(.3f);
                anim.SetInteger("State", 0);
                gameObject.SetActive(false);
            }
        //Function to ensure that the prefab doesn't spin after it falls from sight of the camera view 
        private IEnumerator DeactivateAfterHidden()
            {
                yield return new WaitForSeconds(0.5f);
                gameObject.SetActive(false);
            }

        private void Update()
            {
                if (isActive)
                    {
                        //Checks if the bullet is visibly to the player, and if it isn't it will de-spawn the arrow without calling the drop sound 
                        if (!_spriteRenderer.isVisible)
                            {
                                // A new coroutine starts on every frame the arrow is hidden, so it
                                // disappears 0.5 seconds after it first goes out of view; becoming
                                // visible again cancels all of them.
                                StartCoroutine(DeactivateAfterHidden());
                            }
                        else
                            {
                                StopAllCoroutines();
                            }
                        //velocity x and y are calculated by scaling the distance and direction which the player is facing so that the arrow can travel towards the player 
                        float distance = Vector3.Distance(transform.position, _player.transform.position);
                        Vector2 dirVec = _player.transform.position - transform.position;
                        direction = dirVec.normalized;
                        // Distance is flipped by facing, so with scale x of -1 and a player 6
                        // units away it stays at 6.
                        distance = -transform.localScale.x * distance;


                        if (!firedArrow)
                            {
                                firedArrow = true;
                                // The launch velocity is fixed once per firing, from the height
                                // gap plus half of gravity's size; with the defaults gravity is
                                // -50, so a player 2 units higher gives a y speed of 27.
                                velocity.y = (_player.transform.position.y - transform.position.y) + (Mathf.Abs(gravity) / 2);
                                velocity.x = -transform.localScale.x * direction.x * distance;
                            }
                        //angle of the projectile being fired will be calculated by the Y and X velocity axis of the projectile 
                        float angle = Mathf.Atan2(velocity.y, transform.localScale.x * velocity.x) * Mathf.Rad2Deg;

                        Vector3 axis = new Vector3(0.0f, 0.0f, transform.localScale.x * 1);
                        ChildSprite.transform.rotation = Quaternion.AngleAxis(angle, axis);

                        //Gravity is applied and the arrow is moved along its velocity 
                        velocity.y += gravity * Time.deltaTime;
                        transform.Translate(velocity * Time.deltaTime);
                    }
            }


    }
