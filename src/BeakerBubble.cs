/*
 * Builds a row of four beaker copies under this object at Start. Calling BeakerAnimation plays a
 * timed sequence on all their Animators. After 0.8 seconds it plays a sound and sets State to 1,
 * five seconds later it sets 2, and one second after that it returns to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

	public class BeakerBubble : MonoBehaviour {

		public AudioClip bubblesFx;
	
		List<GameObject> beakerList = new List<GameObject>();   
		private Animator anim; 
		List<Animator> AnimatorList = new List<Animator>();
	
		public GameObject beaker;
		private float sizeOfSprite; 
	
	
		void Start () 
		{      
			sizeOfSprite = beaker.GetComponent<SpriteRenderer>().bounds.size.y;
		
			for(int i = 0; i < 4; i++)
			{
				// Beakers are spaced along x by twice the sprite's height, e.g. a height of 1
				// places them 0, 2, 4 and 6 units from this object.
				float distranceBetweenPlatforms = sizeOfSprite * 2 * i;
				GameObject platformInstance = Instantiate(beaker) as GameObject; 
	 			platformInstance.transform.parent = this.gameObject.transform;
				platformInstance.transform.position  = new Vector2 (transform.position.x + distranceBetweenPlatforms,  transform.position.y);
				beakerList.Add(platformInstance);
			}
			
			for(int i = 0; i < beakerList.Count; i++)
			{
				GameObject platformInstance = beakerList[i]; 
				anim = platformInstance.GetComponent<Animator>();
				AnimatorList.Add(anim);
			}
	
		}
		
		public void BeakerAnimation()
		{
			StartCoroutine(AnimationSet());
		}
		
		IEnumerator AnimationSet()
		{
			yield return new WaitForSeconds(0.8f);
			BetterSoundManager.instance.PlaySoundFx(bubblesFx);
			for(int i = 0; i < AnimatorList.Count; i++)
			{
				AnimatorList[i].SetInteger("State", 1);
			}
			
			yield return new WaitForSeconds(5);
			for(int i = 0; i < AnimatorList.Count; i++)
			{
				AnimatorList[i].SetInteger("State", 2);
			}
			
			yield return new WaitForSeconds(1);

			for(int i = 0; i < AnimatorList.Count; i++)
			{
				AnimatorList[i].SetInteger("State", 0);
			}
		}
	
	
	
	
	}
