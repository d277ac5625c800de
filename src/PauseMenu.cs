/*
 * Toggles the pause panel. Showing it activates the panel and moves it to mid-screen; hiding it
 * moves the panel to the top edge and deactivates it. ShowMenu tracks which action comes next, and
 * presses are ignored during an ad prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    private Image FadeScreen;
    public Image PauseImage;

    private bool ShowMenu = true;

    void Start()
    {
        FadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();
    }

    public void ShowPauseMenu()
    {
        if (SavedGameData.instance.AdPromtIsActive == false)
        {
            if (ShowMenu == true)
            {
                ShowMenu = false;
                this.gameObject.SetActive(true);
                // Screen.height / 2 is integer division. At 1080 pixels the panel sits at y 540
                // and the image at 1080 / 2.2 ≈ 490.9.
                transform.position = new Vector3(transform.position.x, Screen.height / 2, 0);
                PauseImage.transform.position = new Vector3(transform.position.x, Screen.height / 2.2f, 0);
            }
            else
            {
                ShowMenu = true;
                transform.position = new Vector3(transform.position.x, Screen.height, 0);
                PauseImage.transform.position = transform.position;
                this.gameObject.SetActive(false);
            }
        }
    }

    public void RetunToOverWorld()
    {
        // Time.timeScale is global and survives scene loads, so it is reset here before leaving.
        Time.timeScale = 1;
        PauseManager.instance.gameIsPaused = false;

        SimpleUI.Instance.LoadLevelDelay("StartMenu", 0);
    }
}
