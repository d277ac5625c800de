using System.Collections;
using UnityEngine;
    public class checkPoint : MonoBehaviour {
    //Reference for the animators used on the Resurrection stones 
    private Animator anim;
        //Whether the stone has already been activated 
    private bool activated;
   //The sound that plays when the stone is activated 
    public AudioClip ActivateFx;
    //Game instance that is added into the In-game ReSpawn manager 
    public static checkPoint Instance;
    //Local bool check to prevent the stone from playing the sound when the player has respawned at the stone
	    private bool playedSound = true;
	    
	    private void Start () {
		    //Checks the reference to the Main manager of the centre hub game 
		    if (ReSpawnManager.instance == null)
		        {
		            // The static manager is found here if it has not been set yet, so a
		            // ReSpawnManager must be in the scene.
		            ReSpawnManager.instance = FindObjectOfType<ReSpawnManager>();
		        }

		   //Reference to the stoned animator 
		    anim = GetComponent<Animator>();
            //Before there is a check the game waits .5 seconds and turns the playedSound false to re-ready the function 
            StartCoroutine(StartDelay());
        }

        private IEnumerator StartDelay()
            {
                yield return new WaitForSeconds(0.5f);
                // Touches in the first half second, such as respawning on the stone, activate it
                // without a sound.
                playedSound = false;
            }

        private void OnTriggerEnter2D(Collider2D col)
            {
                //Checks if the player has hit the gate and the player is not currently overlapping the gate to prevent the sound from playing.
                if (col.gameObject.tag == "Player" && !activated)
                    {
                        //plays the Sounds if the required check has passed 
                        if (!playedSound) { 
                            BetterSoundManager.instance.PlaySoundFx(ActivateFx);
                        }
                        //The current check point is then placed at the Position of the check point 
                        ReSpawnManager.instance.currentCheckPoint = gameObject.transform.position;
                        // activated is never cleared, so each stone sets the respawn point only on
                        // the first touch.
                        activated = true;
                        //The animator is then triggered to start playing an animation to brighten the colour of the stone 
                        anim.SetInteger("State", 1);
                    }
            }

    }
