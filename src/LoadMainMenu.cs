/*
 * Fades an overlay image in and then loads a scene by name. Alpha rises by 2 per second, so it
 * takes about 0.5 s to become opaque, followed by a 0.1 s pause before SceneManager.LoadScene.
 * GoToMainMenu targets "StartMenu" and LoadLevelAfterIntro targets the scene named "1".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class LoadMainMenu : MonoBehaviour
{
    public Image _image;

    public void GoToMainMenu()
    {
        StartCoroutine(FadeIn("StartMenu"));
    }

    public void LoadLevelAfterIntro()
    {
        StartCoroutine(FadeIn("1"));
    }

    IEnumerator FadeIn(string levelString)
    {
        float alpha = 0;
        while (alpha < 1)
        {
            alpha += 2f * Time.deltaTime;
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, alpha);
            yield return new WaitForEndOfFrame();
        }
        
        yield return new WaitForSeconds(.1f);
        SceneManager.LoadScene(levelString);
    }
}
