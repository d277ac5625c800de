/*
 * Switches the music clip the first time an object tagged Player enters this trigger; later
 * entries do nothing.
 */
using UnityEngine;

public class BetterMusicTrigger : MonoBehaviour {
	
	public AudioClip backgroundMusic;
	
	private bool triggered;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag == "Player" && triggered == false) {
			triggered = true;
			BetterSoundManager.instance.ChangeMusicClip(backgroundMusic);
		}
	}
}
