/*
 * Starts background music through the shared sound manager. If no manager exists, it creates one
 * from the BetterSoundManager resource prefab. It can also keep itself alive across scene loads.
 */
using UnityEngine;

public class BetterMusicSource : MonoBehaviour {

	public bool KeepAround;
	public bool isPlaying;
	// Use this for initialization
	void Start () {
		if (BetterSoundManager.instance == null) {
			Instantiate(Resources.Load("BetterSoundManager") as GameObject);
	    }
	    
	    if(KeepAround)
	    {
	    	DontDestroyOnLoad(this.gameObject);
	    }
	    
	    PlayMusic();
	    
	}
	
	public AudioClip backgroundMusic;
	public void PlayMusic()
	{
		if (isPlaying == false)
		{
			isPlaying = true;
			BetterSoundManager.instance.ChangeMusicClip(backgroundMusic);
			
		}
	}
}
