/*
 * Plays boomFx through the shared sound manager when PlaySound is called.
 */
using UnityEngine;

public class UIKraino : MonoBehaviour {

    public AudioClip boomFx;

    public void PlaySound(){
        BetterSoundManager.instance.PlaySoundFx(boomFx);
    }
}
