/*
 * Binds a UI slider to one of the sound manager's master volumes, choosing music or effects by the
 * object's name. Awake copies the stored volume into the slider, and after that each change is
 * sent back to the manager. Effect changes also play a bleep, at most once every 0.3 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SliderController : MonoBehaviour {

    public AudioClip BleepFx;
  
    private bool delayBleep;
    private Slider efxSlider;
    private Slider musicSlider;


    // Use this for initialization
    void Awake()
    {
        // Any other name leaves both slider fields null and registers no listener.
        if (this.name == "FXSlider")
        {
            efxSlider = GetComponent<Slider>();
            // The value is set before AddListener, so loading it does not run the handler or play
            // a bleep.
            efxSlider.value = BetterSoundManager.instance.masterEfxVolume;
      
            efxSlider.onValueChanged.AddListener(delegate { OnEfxVolumeChanged(); });
          

        }
        else if (this.name == "MusicSlider")
        {
            musicSlider = GetComponent<Slider>();
            musicSlider.value = BetterSoundManager.instance.masterMusicVolume;

            musicSlider.onValueChanged.AddListener(delegate { OnMusicVolumeChanged(); });
        }   
    }


    void OnMusicVolumeChanged () {
        BetterSoundManager.instance.masterMusicVolume = musicSlider.value;
        BetterSoundManager.instance.ChangeMusicVolume();
    }

    void OnEfxVolumeChanged()
    {
        BetterSoundManager.instance.masterEfxVolume = efxSlider.value;
        BetterSoundManager.instance.ChangeEfxVolume();

        // Dragging fires many changes, but only the first in each 0.3 s window plays the bleep.
        if (delayBleep == false)
        {
            print("okOkok");
            delayBleep = true;
            BetterSoundManager.instance.PlaySoundFx(BleepFx);
            StartCoroutine(delayTheBleep());
        }
    }


    IEnumerator delayTheBleep()
    {
        yield return new WaitForSeconds(0.3f);
        delayBleep = false;
    }

    // Closing the menu stops delayTheBleep before it clears the flag, so it is cleared here.
    void OnDisable()
    {
        delayBleep = false;
    }

}
