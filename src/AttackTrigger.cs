/*
 * Runs an attack hitbox. When its trigger touches an object tagged enemy or PowerUp, it moves a
 * spark particle system and a hit sprite to the contact point and shows them for 0.18 seconds. It
 * then sends Damage or Activate up the touched collider's hierarchy. Both effects are found by
 * scene name in Awake.
 */
using UnityEngine;
using System.Collections;

public class AttackTrigger : MonoBehaviour {

	private Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake shake;
	
	
	public AudioClip impact;
	
	
	
	public int dmg = 20;
	
	private Animator anim;
	
		public GameObject HitEffectSprite;
		
	public ParticleSystem HitEffectParticle;
		
	void Awake() {
		
		HitEffectSprite = GameObject.Find("HitEffectSprite");
		

		HitEffectParticle = GameObject.Find("HitSparks").GetComponent<ParticleSystem>();
		
	}

	// Use this for initialization
	void Start () {

		HitEffectSprite.SetActive(false);

		HitEffectParticle.Stop();
		

	}
	
	void OnDisable() {
		HitEffectSprite.SetActive(false);
		
		HitEffectParticle.Stop();

	}
	
	
	void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.tag == "enemy") {
					
			
			

			HitEffectSprite.SetActive(true);
			// Enemy hits show the effects 0.5 units above the enemy's pivot, while a PowerUp gets
			// them at its exact position.
			HitEffectSprite.transform.position = new Vector2(col.transform.position.x, col.transform.position.y + 0.5f);
			
			HitSpecialFX( new Vector2 (col.transform.position.x, col.transform.position.y + 0.5f));
			
			col.SendMessageUpwards("Damage", 	dmg);

		 } else if (col.gameObject.tag == "PowerUp") {
			
			HitSpecialFX(col.transform.position);
			
			col.SendMessageUpwards("Activate");
	 	}

	
	 }
	 
	 void HitSpecialFX(Vector2 position)
	 {
	 
		 HitEffectParticle.transform.position = new Vector2 (position.x, position.y);
		 HitEffectParticle.Play();
		
		 HitEffectSprite.SetActive(true);
		 HitEffectSprite.transform.position = new Vector2 (position.x, position.y);

		 // Each hit starts its own timer, so an earlier timer can hide the effects of a later hit
		 // early.
		 StartCoroutine(StopHitEffect());
	
	 }

	IEnumerator StopHitEffect() 
	{
		yield return new WaitForSeconds(0.18f);
		HitEffectSprite.SetActive(false);
		HitEffectParticle.Stop();
	
	}


}
