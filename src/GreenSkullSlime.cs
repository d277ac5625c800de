/*
 * Moves a walking slime through Controller2D, but only while the game isn't paused and the slime
 * is active. It flips on side collisions or when the controller reports turnAround. It zeroes
 * vertical speed on floor or ceiling contact, then applies gravity and passes the frame's
 * displacement to Move.
 */
using UnityEngine;

public class GreenSkullSlime : MonoBehaviour
{	
	
	Controller2D controller2D;
	EnemyHealthManager enemyHealthScript;
	public float XaxisSpeed;
	public float walkingSpeed;
	public Vector3 velocity;
	public float timeToJumpApex = 0.5f;
	float gravity;
	
	public float GravityForce = 3;
	
	
	public bool isActive = true;
	
	void Start() {
		
		controller2D = GetComponent<Controller2D>();
		
   		walkingSpeed = XaxisSpeed;

	    // Gravity comes from GravityForce and apex time, e.g. 3 and 0.5 give -(2 * 3) / 0.25 =
	    // -24.
	    gravity = -(2 * GravityForce) / Mathf.Pow(timeToJumpApex, 2);

	}
	
	/// <summary>
	/// Set by a SetActive message; while false, Update leaves the slime still.
	/// </summary>
	void SetActive(bool active) {
		isActive = active;
	}


	void OnDisable() {
		velocity = Vector2.zero;
	}
	
	
	void Update() {
		if (PauseManager.instance.gameIsPaused == false) {
			if (isActive == true) {
				
				float DT = Time.deltaTime;
				
				
				if (controller2D.collisions.left || controller2D.collisions.right) {
				 	transform.localScale = new Vector3 (transform.localScale.x *-1, transform.localScale.y, 1);
			 	     velocity.x = transform.localScale.x * (-walkingSpeed * 2);
				}
			

				if (controller2D.collisions.above ||controller2D.collisions.below) {
					velocity.y = 0;
				}
				


				if (controller2D.turnAround) {
					transform.localScale = new Vector3 (transform.localScale.x *-1, transform.localScale.y, 1);
					velocity.x = transform.localScale.x * (-walkingSpeed * 2);
				}
				
				velocity.x = transform.localScale.x * -walkingSpeed;
			
				velocity.y += gravity * DT;
					
				controller2D.Move(velocity * DT, false);
		
				
		}
	 }	
  }
}
