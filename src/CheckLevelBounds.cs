using UnityEngine;

public class CheckLevelBounds : MonoBehaviour {


	//this rect is used to update it's position in each new room.
	public Rect myRect ;

	//holds all the game object to spawn in the room camera
	public RoomBounds roomSpawnBounds;

	//holds all the game object to spawn in the room camera
	public RoomBounds proCamRoomBounds;

	// Use this for initialization
	void Start () {
		// The bounds move to the first room when the scene starts.
		MoveToNextRoom ();
	}

	//this function recieves the message from the scene when an enemy object exit's the room and is sent
	//back a message to move.
	void OnTriggerExit2D(Collider2D col2D){
		// Enemies crossing out of the bounds are told to turn back.
		if (col2D.gameObject.tag == "Enemy") {
			//when this objects exit the current rooms it needs to move the other direction.
			col2D.SendMessageUpwards ("AtWall");
		}
		
	}



	 public void MoveToNextRoom(){
		proCamRoomBounds.SetLevelBounds ();
	}

	public void StartingRoom(){
		proCamRoomBounds.ActiveGameObjectsInRoom ();
	}
}
