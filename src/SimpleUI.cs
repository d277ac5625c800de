using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Screen fades and delayed scene loads for the menus. Instance is the one in the scene, or one
/// made on first use that is kept through scene loads.
/// </summary>
public class SimpleUI : MonoBehaviour
{
    static SimpleUI instance;

    public static SimpleUI Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SimpleUI");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SimpleUI>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Takes the image from its colour to opaque black over seconds.
    /// </summary>
    public void FadeOut(Image image, float seconds)
    {
        StartCoroutine(Fade(image, seconds));
    }

    public void LoadLevelDelay(string scene, float delay)
    {
        StartCoroutine(LoadAfter(scene, delay));
    }

    IEnumerator Fade(Image image, float seconds)
    {
        Color start = image.color;
        float time = 0;

        while (time < seconds)
        {
            image.color = Color.Lerp(start, Color.black, time / seconds);
            yield return null;
            time += Time.deltaTime;
        }

        image.color = Color.black;
    }

    IEnumerator LoadAfter(string scene, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        SceneManager.LoadScene(scene);
        // The fade belongs to the scene being left, so nothing runs on into the next one.
        StopAllCoroutines();
    }
}
