/*
 * Flashes a sprite like lightning by setting the material's _FlashAmount to 2 and playing a sound,
 * either at random or through Strike. FadeLight waits one second, then lowers the value from 1 to
 * 0 at 0.5 per second. LightingDelay then blocks random strikes for four more seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

	public class BackgroundFlash : MonoBehaviour
	{
	 	public AudioClip lightingFx;
		private int bingoNum = 19;
		
		private SpriteRenderer _spriteRenderer;
		private int randNum;
		
		private bool lightingDidHit;

		void Start()
		{
			_spriteRenderer = GetComponent<SpriteRenderer>();
			_spriteRenderer.material.SetFloat("_FlashAmount", 0);
		}
	
	 	public void Strike()
	 	{
			_spriteRenderer.material.SetFloat("_FlashAmount", 2);
			BetterSoundManager.instance.PlaySoundFx(lightingFx);
			lightingDidHit = true;
	        StartCoroutine(FadeLight());           
	 	}

		
		IEnumerator LightingDelay()
	   {
	        yield return new WaitForSeconds(4);
	        lightingDidHit = false;
	   }
		
	
	   public IEnumerator FadeLight()
	   {
	        yield return new WaitForSeconds(1);

	        float colorChange = 1f;
	        
	        while(colorChange > 0)
	        {
				colorChange -= 0.5f * Time.deltaTime;
				_spriteRenderer.material.SetFloat("_FlashAmount", colorChange);
			    yield return new WaitForEndOfFrame();
			}
			
     	    StartCoroutine(LightingDelay());
	   }
	
	
	
		void FixedUpdate()
		{
			// Integer Range excludes 400, so each physics step has a 1 in 400 chance of matching
			// bingoNum.
			randNum = UnityEngine.Random.Range(0, 400); 
			if(randNum == bingoNum && !lightingDidHit)
			{
				_spriteRenderer.material.SetFloat("_FlashAmount", 2);
	   			BetterSoundManager.instance.PlaySoundFx(lightingFx);
				lightingDidHit = true;
	        	StartCoroutine(FadeLight());    
			}
		}
	}
