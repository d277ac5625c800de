/*
 * A projectile saw that crawls along the surfaces it touches. Enabling it starts a cycle: reset,
 * wait 0.2 s, mark it fired, play its sound, then deactivate it 5 s later. Each frame, Update
 * casts four short rays, one per side, to find adjacent walls. It then picks a velocity from the
 * walls it touches, or from the last wall it touched if it touches none. It moves only while Fired
 * is set. It also deactivates when far from the player, when hitting a level border, or when
 * off-screen beyond 10 units.
 */
using UnityEngine;
using System.Collections;

public class PlayerSaw : MonoBehaviour {

   
	public AudioClip sawFx;
	public float speed = 3;
	public float skinWidth = 0.15f;

	public LayerMask collisionMask;
	
	private Player _player;

	public Vector2 velocity;
	/// <summary>
	/// 0 means no wall touched yet; 1 to 4 record the last wall hit as left, right, up or down.
	/// </summary>
	public int LastDirection;
	/// <summary>
	/// Movement in Update is gated on this, so the saw stays still for the first 0.2 s after
	/// enabling.
	/// </summary>
	public bool Fired = false;
	public enum Direction
	{
		None, Left, Right, Up, Down
	}
	private bool LeftWall;
	private bool RightWAll;
	private bool UPWall;
	private bool DownWall;
	// Use this for initialization
	void Start () {
		_player = FindObjectOfType<Player>();
	}

		void OnBecameInvisible()
		{
				float dist =Vector3.Distance(transform.position , _player.gameObject.transform.position);
				if (dist>10)
				{
					transform.position = Vector3.zero;
					gameObject.SetActive(false);
				}
				
				
		}
        /// <summary>
        /// Clears the state left from a previous activation, because pooled reuse goes through
        /// OnEnable again.
        /// </summary>
        IEnumerator turnOnSaw()
        {
                LastDirection  =0;
                velocity = Vector2.zero;
                RightWAll = false;
                LeftWall = false;
                UPWall = false;
                DownWall = false;
                yield return new WaitForSeconds(0.2f);
                Fired = true;
                BetterSoundManager.instance.PlaySoundFx(sawFx);
                StartCoroutine(turnOffSaw());
		
        }
		
		IEnumerator turnOffSaw()
		{
				yield return new WaitForSeconds(5);
				gameObject.SetActive(false);
		}
	void OnEnable()
    {
	        StartCoroutine(turnOnSaw());
    }

    /// <summary>
    /// Stopping coroutines here cancels a pending turnOffSaw, so a re-enabled saw gets a fresh 5 s
    /// lifetime.
    /// </summary>
    void OnDisable()
    {
		    Fired = false;
	        StopAllCoroutines();
    }

	void RightRayCast()
	{
		float rayLength = skinWidth;

		var hitPoint = Vector2.zero;
		
		
				
				RaycastHit2D hit; 
				
				{
		 hitPoint = new Vector2(transform.position.x, transform.position.y);

		
		hit = Physics2D.Raycast(hitPoint, new Vector2(transform.localScale.x, 0), rayLength, (int)collisionMask);
		Debug.DrawRay(hitPoint, new Vector2(transform.localScale.x,0) * rayLength, Color.red);
				}
		if (hit)
		{
			LastDirection = 2;
			RightWAll = true;
			LeftWall = false;
			
		}
		else {
			
				RightWAll = false;
			
		}
	}
	void LeftRayCast()
	{
		float rayLength = skinWidth;
		
		
		var hitPoint = Vector2.zero;
		RaycastHit2D  hit;
		hitPoint = new Vector2(transform.position.x, transform.position.y);
		
		
					hit = Physics2D.Raycast(hitPoint,  new Vector2(-transform.localScale.x, 0), rayLength, (int)collisionMask);
		Debug.DrawRay(hitPoint,  new Vector2(-transform.localScale.x, 0) * rayLength, Color.green);
		if (hit)
		{
			// LeftRayCast runs after RightRayCast, so if both sides hit, the left wall wins the
			// flags and LastDirection.
			LastDirection = 1;
			LeftWall = true;
			RightWAll = false;
		}
		else {
			
				LeftWall = false;
			
		}
	}
	void UpRayCast()
	{
		float rayLength = skinWidth;
		var hitPoint = Vector2.zero;
		RaycastHit2D  hit;
	    hitPoint = new Vector2(transform.position.x, transform.position.y);
		hit = Physics2D.Raycast(hitPoint, Vector2.up, rayLength, (int)collisionMask);
		
		Debug.DrawRay(hitPoint, Vector2.up * rayLength, Color.yellow);
		if (hit)
		{
			LastDirection = 3;
			UPWall = true;
			
			// Update overwrites this velocity later in the same frame, in its UPWall branch.
			velocity.y = 0;
			velocity.x = -transform.localScale.x*speed;
			
		}
		else {
			
				UPWall = false;
			
		}
	}
	void DownRayCast()
	{
		float rayLength = skinWidth;
		var hitPoint = Vector2.zero;
		RaycastHit2D  hit;
	    hitPoint = new Vector2(transform.position.x, transform.position.y);
		hit = Physics2D.Raycast(hitPoint, Vector2.down, rayLength, (int)collisionMask);
		
		Debug.DrawRay(hitPoint, Vector2.down * rayLength, Color.cyan);
		if (hit)
		{
			LastDirection = 4;
			DownWall = true;
			
		}
		else {
			
				DownWall = false;
			
		}
	}
	void OnTriggerEnter2D(Collider2D col)
        {
                if (col.gameObject.tag == "enemy")
                {

                    
                    col.SendMessageUpwards("Damage", 10);
                }

        if (col.gameObject.tag == "LevelBoarder")
        {
            gameObject.SetActive(false);
        }
       
    }
	
	void Update () {
		float dt = Time.deltaTime;
		// At 16 units the saw is deactivated, but the rest of this frame still runs.
		float dist =Vector3.Distance(transform.position , _player.transform.position);
		if (dist>16)
		{
			gameObject.SetActive(false);
		}
		RightRayCast();
			LeftRayCast();
			UpRayCast();
			DownRayCast();
		// With no wall touching, the saw keeps moving toward the side of the wall it last touched,
		// so it wraps around corners. In the default case (LastDirection 0), it drops at 10 units
		// per second while moving forward.
		if (!RightWAll && !LeftWall && !UPWall && !DownWall)
		{
		if (LastDirection == 1)
		{
			velocity.y = 0;
			velocity.x = -transform.localScale.x*speed;
		}
		else if (LastDirection == 2)
		{
			velocity.y = 0;
			velocity.x = transform.localScale.x*speed;
		}
			else if (LastDirection == 3)
		{
			velocity.y = speed;
			velocity.x = 0;
		}
		else if (LastDirection == 4)
		{
			velocity.y = -speed;
			velocity.x = 0;
		}
		else
		{
			velocity.y = -10;
			velocity.x = transform.localScale.x* speed;
		}
		}
		// These checks run in order, so a later match overrides an earlier one. For example, a saw
		// touching both the floor and the right wall ends up moving up at speed.
		if (DownWall)
		{
			velocity.y = 0;
			velocity.x = transform.localScale.x*speed; 
			
			
		}
		if (RightWAll)
		{
			velocity.y = speed; 
			velocity.x = 0; 
			
			
		}
		if (UPWall)
		{
			velocity.y = 0; 
			velocity.x = -transform.localScale.x*speed; 

			// In a corner with both a ceiling and a left wall, the saw turns downward instead of
			// moving left into the wall.
			if(LeftWall)
			{
				velocity.y = -speed; 
				velocity.x = 0; 
			}
			
		}
		if (Fired)
			transform.Translate(velocity * dt);
		
		
	}
	

	
}
