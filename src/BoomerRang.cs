using System.Collections;
using UnityEngine;
    public class BoomerRang : MonoBehaviour
        {
        //Controls the animator for the boomerang and sound that will play 
        private Animator anim;
        public AudioClip fireFx;
        public SpriteRenderer _spriteRenderer;


        private Player _player;

        //Speed which the Boomerang rotates in the in-game world
        private float RotateSpeed = 7;

        //Radius value of the distance from the player centered point 
        private float Radius = 2;

        //Checks if the boomerang has been fired 
        public bool shootSheild;

        //Boolean checks to prevent the bullet from colliding too many times with the enemy 

        public bool isActive;
        private float _angle;
        private bool canDamage = true;


        //Speed that the boomerang moves through the air
        private float speed = 18;

        //Velocity that the Boomerang carries
        private Vector2 velocity = new Vector2(0, 0);

        private void Awake()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            anim = GetComponent<Animator>();
        }

        private void Start()
        {
            _player = FindObjectOfType<Player>();
        }

        //On enable and disable to reset the values when the Boomerang is summoned or despawn 
        private void OnEnable()
        {
            // A pooled boomerang starts orbiting again, can deal damage again, and restarts its
            // angle from the top.
            canDamage = true;
            anim.SetInteger("State", 0);
            _angle = 0;
            shootSheild = false;
    }

        private void OnDisable()
        {
            StopAllCoroutines();
            velocity = Vector2.zero;
            isActive = false;
    }
    //Function to play the sound over the animation 
    public void PlaySound()
        {
            BetterSoundManager.instance.PlaySoundFx(fireFx);
        }
    private IEnumerator Timer()
        {
            yield return new WaitForSeconds(.2f);
        }

        //checks if the enemy hits the  boomerang and will de-spawn the weapon and play the animations 
        private void OnTriggerEnter2D(Collider2D col)
        {

            // canDamage allows only one hit per enable, so activeProjectiles is lowered only once
            // for each boomerang.
            if (col.gameObject.tag == "enemy" && canDamage)
            {
            //will call the send message function that indicates that the enemy is damaged by the player 
            col.SendMessageUpwards("Damage", 1);
                canDamage = false;
                _player.activeProjectiles--;

                //If all projectiles have been used after the shield it lowers the shield 
                if (_player.activeProjectiles <1 && !isActive)
                {
                 _player.FireShieldGone();
                }
            //The second animation for the boomerang where it slowly fades away 
            anim.SetInteger("State", 1);
                StartCoroutine(HitTarget());

            }
        }

    //Used to play de-spawn animations 
    private IEnumerator HitTarget()
        {
            yield return new WaitForSeconds(.3f);
            gameObject.SetActive(false);
        }

    void Update()
        {
            //Two systems that will fire off the bullet at differences speeds, the shield follows the character in one spinning direction.

            //Boomerang that repeatedly fires when the button is pressed
            if (!shootSheild)
                {

                    // At 7 radians per second one lap around the player takes about 0.9 seconds,
                    // at radius 2.
                    _angle += RotateSpeed * Time.deltaTime;

                    //Moves Game object around the player with set speed and radius 
                    var offset = new Vector3(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
                    transform.position = _player.transform.position + offset;
                }
            else
                {
                    if (!isActive)
                        {
                            // isActive marks the launch, so the sound plays and the facing is
                            // copied only on the first launched frame.
                            isActive = true;
                        //Sound for when the projectile is launched afloat
                            BetterSoundManager.instance.PlaySoundFx(fireFx);
                            // The z scale is 0; x takes the player's facing so the boomerang flies
                            // in the direction the player faces.
                            transform.localScale = new Vector3(_player.transform.localScale.x, 1,0);
                        }

                 /*Used to calculate the rotation of the in-game character instead of physical to prevent the box-colliders from moving*/
                   velocity.x = transform.localScale.x * speed;
                    transform.Translate(velocity * Time.deltaTime);
                }
        //Checks for the screen bounds and will log when the Boomerang is off-screen to then restart the distance. 
        if (!_spriteRenderer.isVisible)
                {
                    // An orbiting boomerang out of view stays alive while within 10 units; only
                    // farther ones return to the pool.
                    float distance = Vector3.Distance(transform.position, _player.transform.position);
                  if (distance > 10)
                        {
                            gameObject.SetActive(false);
                        }
                }
        }

    }
