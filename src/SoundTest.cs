/*
 * Lets a test panel play one of six assigned clips through the shared BetterSoundManager, then
 * close again. PlayTrack silences both the music and the effects source before it plays the chosen
 * clip as an effect. CloseTest stops the effect, resumes the music and shrinks the panel away with
 * ScaleObj, which deactivates the panel once its scale reaches zero.
 */
using UnityEngine;
using System.Collections;

public class SoundTest : MonoBehaviour {

    public AudioClip track1;
    public AudioClip track2;
    public AudioClip track3;
    public AudioClip track4;
    public AudioClip track5;
    public AudioClip track6;

    private void Start () {

    }

    public void CloseTest() {
        BetterSoundManager.instance.effectsSource.Stop();
        BetterSoundManager.instance.PlayMusic();
        StartCoroutine(ScaleObj(gameObject, new Vector3(0, 0, 0), 0.5f));
    }

    /// <summary>
    /// Each frame lerps from the current scale by a fraction equal to the seconds elapsed, so the
    /// shrink eases out. With duration 0.5 the fraction only reaches about 0.5 before the loop
    /// ends, and the last line snaps to endScale. Only a zero or negative end x hides the object,
    /// so the same routine can also grow it.
    /// </summary>
    IEnumerator ScaleObj(GameObject obj, Vector3 endScale, float duration)
    {
        obj.SetActive(true);
        var progress = 0f;

        while (progress <= duration)
        {
            obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, endScale, progress);
            progress += Time.deltaTime;
            yield return null;
        }
        obj.transform.localScale = endScale;
        if (obj.transform.localScale.x <= 0)
        {
            obj.SetActive(false);
        }
    }

    public void PlayTrack(int trackNum) {
        BetterSoundManager.instance.StopMusic();
        BetterSoundManager.instance.effectsSource.Stop();
        // Numbers 1 to 6 pick the matching field. Any other number plays nothing and prints a
        // message, and the music stays stopped.
        switch (trackNum) {
            case 1:
                BetterSoundManager.instance.PlaySoundFx(track1);
                break;
            case 2:
                BetterSoundManager.instance.PlaySoundFx(track2);
                break;
            case 3:
                BetterSoundManager.instance.PlaySoundFx(track3);
                break;
            case 4:
                BetterSoundManager.instance.PlaySoundFx(track4);
                break;
            case 5:
                BetterSoundManager.instance.PlaySoundFx(track5);
                break;
            case 6:
                BetterSoundManager.instance.PlaySoundFx(track6);
                break;
            default:
                print("Incorrect intelligence level.");
                break;
        }

    }

}
