/*
 * Keeps the first instance as a global pause switch. PauseTheGame toggles Time.timeScale between 0
 * and 1 along with the gameIsPaused flag that other scripts poll. It ignores calls while an ad
 * prompt is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour
{
    public static PauseManager instance;

    public bool gameIsPaused = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void PauseTheGame()
    {
        if (SavedGameData.instance.AdPromtIsActive == false)
        {
            if (gameIsPaused == true)
            {
                BetterSoundManager.instance.pauseMusicSound();
                Time.timeScale = 1;
                gameIsPaused = false;
            }
            else
            {
                BetterSoundManager.instance.pauseMusicSound();
                Time.timeScale = 0;
                gameIsPaused = true;
            }
        }
    }
}
