/*
 * Keeps one audio manager alive across scene loads and reaches it through the static instance. It
 * owns three sources: music, overlapping one-shot effects and a single looping effect. It copies
 * the master volume fields onto them only when asked. Passing a null clip to ChangeMusicClip fades
 * the music out instead of switching it.
 */
using UnityEngine;
using System.Collections;

public class BetterSoundManager : MonoBehaviour {

    public AudioSource musicSource;
    public AudioSource effectsSource;
    public AudioSource effectsSourceLoop;

    public float masterMusicVolume = 1f;
    public float masterEfxVolume = 1f;

    public int TimesAtHomeMenu = 3;

    public static BetterSoundManager instance = null;
    public bool StartOfGame;

   
    public bool PlaySoundOnce;
    private bool musicWasFaded;
   
   
    void Awake()
    {
        // The first copy becomes the shared instance and survives scene loads. Any later copy
        // destroys its own object, so only one manager exists.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ChangeMusicClip(AudioClip clip)
    {
      if (clip != null)
      {
          // A fade still running from an earlier null clip would lower the new music too.
          StopAllCoroutines();
          musicSource.Stop();
          musicSource.clip = clip;
          musicSource.volume = masterMusicVolume;
          musicSource.Play();
      }
      else
      {
          // A fade starts only while the music is audible. At 0.5 per second it takes about 2
          // seconds to go from volume 1 to 0.
          if (musicSource.volume > 0f)
          StartCoroutine(fadeMusicOut());
      }
    }

    IEnumerator fadeMusicOut()
    {
        float startVolume = musicSource.volume;
        while (startVolume > 0f)
        {
            startVolume -= 0.5f * Time.deltaTime;
            musicSource.volume = startVolume;
            yield return new WaitForEndOfFrame();
           
        }
        musicWasFaded = true;

    }


    public void pauseMusicSound()
    {
        // Pauses both sources while the flag reads not paused and plays them otherwise. The result
        // depends on whether the caller changes the flag before or after this call.
        if (PauseManager.instance.gameIsPaused == false)
        {
            musicSource.Pause();
            effectsSource.Pause();
        }
        else {
            musicSource.Play();
            effectsSource.Play();
        }
    }

    // Call this function to Update Player Volume change
    public void ChangeMusicVolume()
    {
        // Changing masterMusicVolume alone does nothing you can hear; this call applies it to the
        // source.
        musicSource.volume = masterMusicVolume;
    }

    public void ChangeEfxVolume()
    {
        // Only effectsSource follows masterEfxVolume. effectsSourceLoop keeps its own volume.
        effectsSource.volume = masterEfxVolume;
    }
    
    public void PlayMusic()
    {
        musicSource.Play();
    }


    public void PlayMusicWith(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }



    public void PlaySoundFx(AudioClip clip)
    {
        // PlayOneShot lets several effects overlap on one source. The looped source holds only one
        // clip at a time.
        effectsSource.PlayOneShot(clip);
    }

    public void PlaySoundFxLooped(AudioClip clip)
    {
        effectsSourceLoop.clip = clip;
        effectsSourceLoop.Play();
    }

    public void StopSoundFxLooped()
    {
        effectsSourceLoop.Stop();
    }

    public IEnumerator PlaySoundFxManyTimes(AudioClip clip, float times)
    {
        // Because times is a float, 2.5 plays three shots (i = 0, 1, 2). Each shot waits 0.1 s
        // first, so three shots end after 0.3 s. This must be run through StartCoroutine.
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(0.1f);
            effectsSource.PlayOneShot(clip);
        }
    }

   

}
