using System.Collections;
using UnityEngine;
   
    //Handles the when a room should be entered in the centre hub game 
    public class DoorTrigger : MonoBehaviour {

        //Camera rooms component that is switched on when the player crosses the door
    public Com.LuisPedroFonseca.ProCamera2D.ProCamera2DRooms myCam;
    private Player _player;
        //Check by The Target reciever to if the Ray occurred
		public LayerMask collisionMask;
		//Actual size of the object that the collider Component refers to. 
		private BoxCollider2D myCollider;

        //A check to see if the Rays hit the box collider
        private bool didHit;

 		public float skinWidth = 0.15f;
        //How Far the rays will draw outwards from the object 
        public float rayLengthZ = 0.05f;


        private void Start () {
            //collision is based on the current player in the field and the box collider that is on the prefab.
			_player = GetComponentInParent<Player> ();
			myCollider = GetComponent<BoxCollider2D> ();
		    // Automatic room switching stays off until a ray hits, so rooms only change just after
		    // a door crossing.
		    myCam.AutomaticRoomActivation = false;
		}

		/// <summary>
		/// Four short rays from the middle of each box edge check collisionMask; any hit turns room
		/// switching on.
		/// </summary>
		public void CrossRays(){
            //The main checks to see if the player has touched the door before setting purposed to true so that the camera will load
	   if (!didHit) {

				    //Checks 4 rays each pointing towards the major points of the box collider
					Vector2 rightBOrigin = new Vector2 (myCollider.bounds.max.x, myCollider.bounds.center.y);
						
					RaycastHit2D rightCheck = Physics2D.Raycast (rightBOrigin, Vector2.right, rayLengthZ, collisionMask);
					Debug.DrawRay (rightBOrigin, Vector2.right * rayLengthZ, Color.cyan);
					if (rightCheck) {
						myCam.AutomaticRoomActivation = true;
						// Later rays in the same call can still hit and start more cooldowns, and
						// the first of those to finish turns switching off.
						didHit = true;
						StartCoroutine (HitCoolDown ());

					}
						

                        //Checks 4 rays each pointing towards the major points of the box collider
						Vector2 leftBOrigin = new Vector2 (myCollider.bounds.min.x, myCollider.bounds.center.y);
						RaycastHit2D leftCheck = Physics2D.Raycast (leftBOrigin, Vector2.left, rayLengthZ, collisionMask);
						Debug.DrawRay (leftBOrigin, Vector2.left * rayLengthZ, Color.green);
					if (leftCheck) {
						myCam.AutomaticRoomActivation = true;
						didHit = true;
						StartCoroutine (HitCoolDown ());

					}
                            //Checks 4 rays each pointing towards the major points of the box collider
						Vector2 downBOrigin = new Vector2 (myCollider.bounds.center.x, myCollider.bounds.min.y);
						RaycastHit2D downCheck = Physics2D.Raycast (downBOrigin, Vector2.down, rayLengthZ, collisionMask);
						Debug.DrawRay (downBOrigin, Vector2.down * rayLengthZ, Color.magenta);
					if (downCheck) {
						myCam.AutomaticRoomActivation = true;
						didHit = true;
						StartCoroutine (HitCoolDown ());

					}
						
                            //Checks 4 rays each pointing towards the major points of the box collider
						Vector2 upBOrigin = new Vector2 (myCollider.bounds.center.x, myCollider.bounds.max.y);
						RaycastHit2D upCheck = Physics2D.Raycast (upBOrigin, Vector2.up, rayLengthZ, collisionMask);
						Debug.DrawRay (upBOrigin, Vector2.up * rayLengthZ, Color.red);
					if (upCheck) {

						myCam.AutomaticRoomActivation = true;
						didHit = true;
						StartCoroutine (HitCoolDown ());

					}
		}
	}

        //Instead of having the door activate once per player interaction it is set to be 
        //Reactivated after a second of being touched by the player 
        private IEnumerator HitCoolDown()
            {
                // Room switching stays on for one second and is then closed again until the next
                // hit.
                yield return new WaitForSeconds(1f);
                    myCam.AutomaticRoomActivation = false;
                    print("Enabled");
                    didHit = false;

            }

    private void Update()
        {
            CrossRays();
        }
    }
