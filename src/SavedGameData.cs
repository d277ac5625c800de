/*
 * Keeps level progress and player flags in a singleton that survives scene loads. The first
 * instance loads progress through ES2 and flags from PlayerPrefs, and any later copy destroys
 * itself. UnlockLevel raises and saves progress, and DeleteSavedGameData resets the saved values.
 */
using UnityEngine;


public class SavedGameData : MonoBehaviour
{


    public bool allLevelsUnlocked;
    public bool AdPromtIsActive;
    public int AdRemovePurchased;
    public int IntroWatched;

    public bool bossIsActive;

    public bool IsBossRush;

    public static SavedGameData instance = null;

    // variables are saved on end of level / retreive on start of a new level
    public int levelsUnlocked = 1;

    void Awake()
    {

        // Only the first instance is kept. Duplicates that arrive with later scenes are destroyed
        // along with their inspector values.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Application.targetFrameRate = 60;
            AdRemovePurchased = PlayerPrefs.GetInt("AdRemovePurchased");


            if (ES2.Exists("levelProgress"))
            {
                levelsUnlocked = ES2.Load<int>("levelProgress");
                print("Load my levels " + levelsUnlocked);

            }

            IntroWatched = PlayerPrefs.GetInt("IntroWatched");

            // This sets progress to 6 for the session without saving it, overriding whatever was
            // loaded.
            if (allLevelsUnlocked)
            {
                levelsUnlocked = 6;
            }


        }
        else
        {
            Destroy(gameObject);
        }
    }

    void CheckIosDevice()
    {

    }


    public void DeleteSavedGameData()
    {
        ES2.Delete("levelProgress");
        PlayerPrefs.SetInt("IntroWatched", 0);
        PlayerPrefs.SetInt("EndWatched", 0);
        IntroWatched = PlayerPrefs.GetInt("IntroWatched");

        // Resets the keys Cat1 through Cat6.
        for (int i = 1; i <7; i++)
        {
            PlayerPrefs.SetInt("Cat" + i, 0);
        }


        // The in-memory value is reset as well as the stored one. With the ES2 key deleted, the
        // next load also starts from the default of 1.
        levelsUnlocked = 1;
    }


    public void UnlockLevel(int CurrentLevel)
    {
        // Finishing level 3 with 3 unlocked gives 4, which is stored and saved. Replaying level 2
        // gives 3, which is not ahead, so nothing is saved.
        int newLevel = CurrentLevel + 1;
        if (newLevel > levelsUnlocked)
        { // only do something if next level is AHEAD of what we have saved:
            levelsUnlocked = newLevel;

            ES2.Save(levelsUnlocked, "levelProgress");
            print("Save my levels " + levelsUnlocked);

        }

        switch (levelsUnlocked)
        {

            case 1:
                levelsUnlocked = 1;
                break;
            case 2:
                levelsUnlocked = 2;
                break;
            case 3:
                levelsUnlocked = 3;
                break;
            case 4:
                levelsUnlocked = 4;
                break;
            case 5:
                levelsUnlocked = 5;
                break;

            default:
                break;

        }
    }


}
