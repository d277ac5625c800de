using System.Collections;
using UnityEngine;
    //Handles the Axe Sub-weapon Projectile
    public class AxeMovment : MonoBehaviour {
    //Gravity Force applied as the axe is flying
    private float gravity;

    //Gets the velocity of the projectile as it is fired outwards 
    private Vector3 velocity;
    //Dynamic Movement of the character to calculate the speed which the Axe should be fired if on the move
    private float velocityXSmoothing;
    

    //caching of character objects and necessary components
    private GameObject player;
    private SpriteRenderer _spriteRenderer;
    private bool isActive;
    //checks if the axe  has already been fired
    private bool fired;


    //Checks which direction the player is facing 
    private float Xscale;

    public float jumpHeight = 4;
    public float timeToJumpApex = .4f;
    private float moveSpeed = 6;


    private void Awake()
        {
            //Finds the player's sprite renderer to check if the object is in the player or cameras Field of view
            _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            //Based on usage of Dynamic jumping force and time spent in air
            gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2);
            fired = false;
            MainGameManager.instance.AddProjectileToList(gameObject);
    }

        //Function Calls upon the enabling and deactivation of the Axe, setting most function variables 
        private void OnEnable()
        {
        isActive = true;
        // Each enable gives a fresh upward throw; OnDisable zeroes velocity so a reused axe never
        // keeps the old speed.
        velocity.y = 28f;
        fired = false;
    }

        //Resets the fired variable so that when the object gets resummoned the player has a fresh axe
        private void OnDisable()
        {
            isActive = false;
            velocity = Vector2.zero;
            fired = false;
    }

    private void OnTriggerEnter2D(Collider2D col)
        {
            //If the Axe has hit an enemy it will deal damage to it
            if (col.gameObject.tag == "enemy")
            {
            // The axe does not stop on a hit, so it can damage several enemies during one throw.
            col.SendMessageUpwards("Damage", 20);
            }
    }

    //Animation leading to the de-spawning of the Axe when it hits the bounds of the camera
    private IEnumerator DeactivateAfterHidden()
        {
            yield return new WaitForSeconds(1.2f);
            gameObject.SetActive(false);
        }

    void Update()
        {

            if (isActive)
            {
            //Checks for the axe falling off screen so that it despawns 
                if (!_spriteRenderer.isVisible)
                {
                    // Hidden frames keep adding coroutines; the axe is removed 1.2 seconds after
                    // leaving view unless it shows up again.
                    StartCoroutine(DeactivateAfterHidden());
                }
                else
                {
                    StopAllCoroutines();
                }

              
                if(!fired)
                    {
                        fired = true;
                    }

                //The x velocity follows the direction the axe is facing 
                velocity.x = gameObject.transform.localScale.x * moveSpeed;

            velocity.y += gravity * Time.deltaTime;
            transform.Translate(velocity * Time.deltaTime);
        }
        }

    }
