using UnityEngine;
    //Controls the door prefab that opens and closes in the main hub and boss rush scenes
    public class Door : MonoBehaviour {

    //Booling that is active if the player is in the boss rush world 
        public bool BossRush;
    //Player reference that is searched for at the beginning of the game 
        private Player player;
    //the sounds that are beards when the open and close button have been pressed
    public AudioClip OpenFx;
   //The door positions that will start open 
    public GameObject _door;

    //Positions for the door to let them move between the open and closed position 
    private Vector2 closePos;
    //Game reference to the door Sprite renderer 
    private SpriteRenderer _spriteRenderer;
    //Speed that the player will travel between positions 
    public float Speed;
    //End points of the door to decide the end points of the door to open and ed between 
    private Vector2 openPos;
    //Bool checks to allow the two way door system and the moving between positions 
    private bool openDoor;
    private  bool closeDoor;
    private bool pastDoor;
    //Check that tells the door if it should play a sound when activated 
    private bool playSound = true;

    // Use this for initialization
    void Start()
        {
            //Player component that is referenced from the scene in members of the games hierarchy 
            player = FindObjectOfType<Player>();
            //renderer for the door that is in the Door game-object.
            _spriteRenderer = _door.GetComponent<SpriteRenderer>();
            //Vectors created for the door to move between different points based on prefab positioning 
            openPos = new Vector2(_door.transform.position.x, _door.transform.position.y + (_spriteRenderer.sprite.bounds.size.y * 2f));
            // The closed spot sits 0.09 below the start and the open spot two sprite heights above
            // it, both fixed at Start from the door's first position.
            closePos = new Vector2(_door.transform.position.x, _door.transform.position.y - .09f);
        }

    //Called when the object hits the door 
    private void OnTriggerEnter2D(Collider2D col)
        {
            if (col.gameObject.tag == "Player")
            {
                //Depending on the gameplay if boss rust world is true and the player hasn't entered the room, play the sound and open the door
                //Else the door activation will closed off after the boss fight is happening 
                if (!BossRush)
                    {
                        BetterSoundManager.instance.PlaySoundFx(OpenFx);
                        player.atDoor = true;
                        openDoor = true;
                        closeDoor = false;
                    }
                else if (!SavedGameData.instance.bossIsActive)
                    {
                        BetterSoundManager.instance.PlaySoundFx(OpenFx);
                        player.atDoor = true;
                        openDoor = true;
                        closeDoor = false;
                    }

            }


        }

    //Used to close the door when the player or enemy has left the trigger area and set the coordinates back to base 
    private void OnTriggerExit2D(Collider2D col)
        {
            if (col.gameObject.tag == "Player")
                {
                    if (openDoor)
                        {
                            // The sound plays on exit only if the door was still opening; leaving
                            // always starts closing it.
                            BetterSoundManager.instance.PlaySoundFx(OpenFx);
                        }
                    player.atDoor = false;
                    openDoor = false;
                    closeDoor = true;
                }
        }

    void Update()
        {
    //Check to open the door when the player trigger as been enabled 
            if (openDoor && !pastDoor)
            {
                //equation to move the door away from its start position to its end position based its speed and door travel distance 
                _door.transform.position = Vector3.MoveTowards(
                _door.transform.position,
                openPos,
                Speed * Time.deltaTime);
                float distancecheck = Vector3.Distance(openPos, _door.transform.position);
                //Stop's the system from being called once the game has hit 0.1 left of the door
                if (distancecheck < .1f)
                    {
                        // Opening stops once within 0.1 of the target, so the door may rest just
                        // short of it.
                        openDoor = false;
                    }
            }

    //Checks when the door needs to be closed to send the door back to its origin point 
            if (closeDoor)
                {
                    // Opening and closing can both be true for a frame if entry and exit happen
                    // together, and then the door moves both ways in the same frame.
                    _door.transform.position = Vector3.MoveTowards(
               _door.transform.position,
               closePos,
               Speed * Time.deltaTime);
                    float distancecheck = Vector3.Distance(closePos, _door.transform.position);
                    //Checks if the door is .1 away from the position when it spawns 
                    if (distancecheck < .1f)
                        {
                            closeDoor = false;
                        }
                }
        }
    }
