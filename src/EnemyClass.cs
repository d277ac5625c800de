/*
 * Holds shared enemy behaviour. It records the spawn position and scale, then registers the enemy
 * with the game manager and hides it. It restores position and scale on disable. While allowed, it
 * damages a Player-tagged collider on each physics step of contact.
 */
using UnityEngine;

public class EnemyClass : MonoBehaviour {

	Transform StartingTransform;
	Vector3 startingPosition;
	Vector3 startingScale;
	bool hasParent;

	public float Damage = 20;
  	public bool CanHurtPlayer = true;

    public bool IgnoreLevelBounds;
   
    public bool isWeapon = false;

    public bool SetPositionAfterDisable = true;

    public bool DestroyParent = true;


  	// Use this for initialization
	void Awake () {

		#region Reset enemy to original position once it returns to the pool
		startingPosition = gameObject.transform.position;
		startingScale = gameObject.transform.localScale;
		#endregion

	}

	void Start () {

		// Only children whose parent isn't tagged EnemySpawner, and that aren't weapons, are
		// registered and deactivated; unparented enemies stay active.
		if (transform.parent != null) { 
            if (transform.parent.tag != "EnemySpawner") {
		        //only put if I am an enemy..(weapons/spawners aren't an enemy)
	            if (!isWeapon) {
		           MainGameManager.instance.AddEnemyToList(this.gameObject);
                   this.gameObject.SetActive(false); 
	            } 
            }
        }

	}




	public void AtWall()
	{
		if (!IgnoreLevelBounds) {
			transform.localScale = new Vector3 (transform.localScale.x *-1, transform.localScale.y, 1);
		}
	}
	
	/// <summary>
	/// Empty receiver for the SetActive message sent in OnEnable; other components on this object
	/// with a SetActive(bool) method receive it too.
	/// </summary>
	void SetActive(bool active) {
	}

	void OnEnable(){

        gameObject.SendMessage("SetActive", true);
		
	}

	void OnDisable() {

         if (SetPositionAfterDisable) {

		   gameObject.transform.position = startingPosition;
		   gameObject.transform.localScale = startingScale;
         }

	}
	
	void SetCantHurtPlayer(bool damageOn) {
		
		CanHurtPlayer = damageOn;
	}



	void OnTriggerStay2D (Collider2D col) {
		if (CanHurtPlayer)
		{
			 if (col.gameObject.tag == "Player") {
				col.SendMessageUpwards("Damage", Damage);
			 }
		}

	}
}
