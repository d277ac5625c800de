/*
 * Runs a level-select menu. On Start it stores each level button's outline effect under the
 * button's name, hides every outline, and hides the lock overlay on unlocked levels. A tap on a
 * level flashes that button's outline and turns off the others. Tapping the same level again in a
 * row loads it after a 1.5-second fade, or sends a first-ever level 1 start to the cutscene scene.
 * Boss rush and save deletion are separate button calls that use the shared SavedGameData and
 * SimpleUI instances.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LevelMenu : MonoBehaviour
{
    #region Variables
    public GameObject[] LevelButtons;
    public Image FadeScreen;
    /// <summary>
    /// pressedTwice and levelPressed together hold the previous tap. A load happens only when that
    /// tap was for the same level number.
    /// </summary>
    private bool pressedTwice = false;
    private string levelPressed;
    /// <summary>
    /// Keys are GameObject names, and LoadSceneZ looks up "1" to "6", so the buttons must be named
    /// with those digits. Add throws if two buttons share a name.
    /// </summary>
    private Dictionary<string, _2dxFX_Outline> buttonDic = new Dictionary<string, _2dxFX_Outline>();
    private List<GameObject> buttonList = new List<GameObject>();
    #endregion

    #region MonoBehaviour Callbacks
    // Use this for initialization
    void Start()
    {
        foreach (var item in LevelButtons)
        {
            buttonList.Add(item);
        }

        for (int i = 0; i < buttonList.Count; i++)
        {
            var button = buttonList[i];
            // Each button needs a _2dxFX_Outline component, since its enabled flag is set on the
            // next lines.
            var outline = button.GetComponent<_2dxFX_Outline>();

            buttonDic.Add(button.name, outline);
            outline.enabled = false;
        }
        
        // Relies on SavedGameData.instance already existing when Start runs.
        SetUnlockedLevels();
    }
    #endregion

    #region ButtonClickCalls
    public void DeleteSavedGame()
    {
        SavedGameData.instance.DeleteSavedGameData();
        // Relocks every button, then unlocks buttons again using the progress count left after the
        // reset.
        SetLockedLevels();
    }

    /// <summary>
    /// When active is true the loop never exits on its own. It shows the outline at alpha 1 for 0.5
    /// s, then at alpha 0 for 0.5 s, and repeats until StopAllCoroutines ends it.
    /// </summary>
    System.Collections.IEnumerator flashOutline(_2dxFX_Outline outlineZ, bool active)
    {
        if (active)
        {
            while (active)
            {
                outlineZ._ColorX = new Color(1f, 1f, 1f, 1f);
                yield return new WaitForSeconds(0.5f);
                outlineZ._ColorX = new Color(1f, 1f, 1f, 0.0f);
                yield return new WaitForSeconds(0.5f);
                outlineZ._ColorX = new Color(1f, 1f, 1f, 1f);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            outlineZ._ColorX = new Color(1f, 1f, 1f, 1f);
            outlineZ.enabled = false;
        }

    }

    public void LoadBossRush()
    {
        SavedGameData.instance.IsBossRush = true;
        SimpleUI.Instance.FadeOut(FadeScreen, 1.5f);
        // The fade and the scene load use the same 1.5-second delay.
        SimpleUI.Instance.LoadLevelDelay("BossRush", 1.5f);
    }

    public void LoadSceneZ(int level)
    {

        // Stops the previous flash so only one coroutine drives an outline at a time.
        StopAllCoroutines();
        // A value outside 1 to 6 changes no outline but still counts as a tap below.
        switch (level)
        {
            case 1:
                buttonDic["1"].enabled = true;
                StartCoroutine(flashOutline(buttonDic["1"], true));
                buttonDic["2"].enabled = false;
                buttonDic["3"].enabled = false;
                buttonDic["4"].enabled = false;
                buttonDic["5"].enabled = false;
                buttonDic["6"].enabled = false;
                break;
            case 2:
                buttonDic["2"].enabled = true;
                StartCoroutine(flashOutline(buttonDic["2"], true));
                buttonDic["1"].enabled = false;
                buttonDic["3"].enabled = false;
                buttonDic["4"].enabled = false;
                buttonDic["5"].enabled = false;
                buttonDic["6"].enabled = false;
                break;
            case 3:
                buttonDic["3"].enabled = true;
                StartCoroutine(flashOutline(buttonDic["3"], true));
                buttonDic["1"].enabled = false;
                buttonDic["2"].enabled = false;
                buttonDic["4"].enabled = false;
                buttonDic["5"].enabled = false;
                buttonDic["6"].enabled = false;
                break;
            case 4:
                buttonDic["4"].enabled = true;
                StartCoroutine(flashOutline(buttonDic["4"], true));
                buttonDic["1"].enabled = false;
                buttonDic["2"].enabled = false;
                buttonDic["3"].enabled = false;
                buttonDic["5"].enabled = false;
                buttonDic["6"].enabled = false;
                break;
            case 5:
                buttonDic["5"].enabled = true;
                StartCoroutine(flashOutline(buttonDic["5"], true));
                buttonDic["1"].enabled = false;
                buttonDic["2"].enabled = false;
                buttonDic["3"].enabled = false;
                buttonDic["4"].enabled = false;
                buttonDic["6"].enabled = false;
                break;
            case 6:
                buttonDic["6"].enabled = true;
                StartCoroutine(flashOutline(buttonDic["6"], true));
                buttonDic["1"].enabled = false;
                buttonDic["2"].enabled = false;
                buttonDic["3"].enabled = false;
                buttonDic["4"].enabled = false;
                buttonDic["5"].enabled = false;
                break;
            default:
                break;
        }

        string levelStr = level.ToString();
        // Example: tapping 3 and then 3 loads scene "3". Tapping 3, then 4, then 3 loads nothing,
        // because each tap overwrites levelPressed.
        if (pressedTwice && levelPressed == levelStr)
        {
            pressedTwice = false;
            // A locked level can be selected and flashed but is not loaded.
            if (level <= SavedGameData.instance.levelsUnlocked)
            {
                if (SavedGameData.instance.IntroWatched == 0 && level == 1)
                {
                    SavedGameData.instance.IntroWatched = 1;
                    // Saving the flag means the cutscene route is taken only for the first level-1
                    // start.
                    PlayerPrefs.SetInt("IntroWatched", 1);
                    SimpleUI.Instance.FadeOut(FadeScreen, 1.5f);
                    SimpleUI.Instance.LoadLevelDelay("CutSceneManager", 1.5f);
                }
                else
                {
                    SimpleUI.Instance.FadeOut(FadeScreen, 1.5f);
                    // Scene names are the level number as text.
                    SimpleUI.Instance.LoadLevelDelay(levelStr, 1.5f);
                }
            }
            // Clears the boss rush mode that LoadBossRush sets.
            SavedGameData.instance.IsBossRush = false;
        }
        // Runs after every tap, including a confirming one, so the next tap on the same level
        // confirms again.
        pressedTwice = true;
        levelPressed = levelStr;
    }

    void SetUnlockedLevels()
    {
        // Buttons unlock in array order; progress past the last button (7 once level 6 is done)
        // opens them all. Each button needs a child named "Lock".
        for (int i = 0;i < Mathf.Min(SavedGameData.instance.levelsUnlocked, LevelButtons.Length); i++)
        {
            LevelButtons[i].transform.Find("Lock").gameObject.SetActive(false);
        }
    }

    void SetLockedLevels()
    {
        foreach (GameObject lockedObject in LevelButtons)
        {
            // Relocks every button first so that SetUnlockedLevels decides alone which locks stay
            // hidden.
            lockedObject.transform.Find("Lock").gameObject.SetActive(true);
        }

        SetUnlockedLevels();
    }
    #endregion
}
