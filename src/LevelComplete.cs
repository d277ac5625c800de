/*
 * Ends a level when the player stays inside this object's trigger. On the first such contact it
 * stops the music, plays a fanfare and unlocks the next level through SavedGameData. After 3.2
 * seconds it fades the screen and loads either the start menu or the ending scene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelComplete : MonoBehaviour
{
	public AudioClip fanFare;
	public string     LevelName;
	public bool       FinalLevel;
    public bool isBossRush;
    bool            LevelFinished;
	Image           FadeScreen;
	int             SceneName;
	Player _player;

	private float delayTime = 1.5f;


	void Start()
	{
		string scene = SceneManager.GetActiveScene().name;
		// int.Parse throws unless the active scene's name is a whole number. A scene named "3"
		// becomes level 3, so finishing it calls UnlockLevel(3), which unlocks level 4.
		SceneName = int.Parse(scene);
		_player = FindObjectOfType<Player>();

		FadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();

		LevelFinished = false;
	}


	void OnTriggerStay2D(Collider2D col)
	{ // check if player has entered the designated area at the end of the level:
		if (col.gameObject.tag == "Player" && !LevelFinished)
		{   // the condition above can only false once, when the level is completed


            BetterSoundManager.instance.StopMusic();
			BetterSoundManager.instance.PlaySoundFx(fanFare);
            // OnTriggerStay2D fires on every physics step while the player remains inside. This
            // flag keeps the fanfare, the save and the delayed return from repeating.
            LevelFinished = true;


			if (SavedGameData.instance != null)
			{ // save game status:
				SavedGameData.instance.UnlockLevel(SceneName);
			}

			CheckAchivements();

		}


	}

	IEnumerator DelayMainMenu(float delay)
	{
		yield return new WaitForSeconds(delay);

		RetunToOverWorld();
	}


	void CheckAchivements()
	{
		StartCoroutine(DelayMainMenu(3.2f));
	}


	void RetunToOverWorld()
	{

		// Both branches reset TimesAtHomeMenu and start a 1.5 second fade. Only the final level
		// loads "Ending", and it does so one second into the fade rather than at its end.
		if (!FinalLevel)
		{


			BetterSoundManager.instance.TimesAtHomeMenu = 0;
			SimpleUI.Instance.FadeOut(FadeScreen, 1.5f);
			SimpleUI.Instance.LoadLevelDelay("StartMenu", 1.5f);
		}
		else
		{
			BetterSoundManager.instance.TimesAtHomeMenu = 0;
			SimpleUI.Instance.FadeOut(FadeScreen, 1.5f);
			SimpleUI.Instance.LoadLevelDelay("Ending", 1f);

		}
	}


}
