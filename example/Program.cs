// The example: starts the game as the player would, from the start menu, and prints what happens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Writes one line of the run's report to the console.
    /// </summary>
    static void Say(string line) => Console.WriteLine(line);

    /// <summary>
    /// Clicks a button by running its onClick listeners directly, so the object must exist under
    /// exactly this name; the level buttons are named "1" to "6" by Scenes.StartMenu.
    /// </summary>
    static void Press(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    public static int Main()
    {
        // The host is reset before the scenes are registered, and both happen before any scene is
        // loaded by name.
        Host.Reset();
        Scenes.RegisterAll();
        Say("Saved games are kept in " + Application.persistentDataPath);
        Host.LoadScene("StartMenu");
        // Half a second of game time lets the menu's components start, so the saved progress and
        // the menu music are in place before they are read.
        Host.Run(0.5f);
        var saved = SavedGameData.instance;
        var sound = BetterSoundManager.instance;
        Say("StartMenu: progress loaded, " + saved.levelsUnlocked + " level(s) unlocked; music: " + sound.musicSource.clip?.name);
        // A level button counts as open when its "Lock" child is inactive; buttons "1" to "6" are
        // checked.
        var open = Enumerable.Range(1, 6).Where(i => !GameObject.Find(i.ToString()).transform.Find("Lock").gameObject.activeSelf);
        Say("Unlocked level buttons: " + string.Join(", ", open));

        // The first press is expected only to select the level, so the outline component's enabled
        // flag is printed to show it.
        Press("1");
        Host.Run(0.2f);
        Say("Pressed level 1: its outline flashes (" + GameObject.Find("1").GetComponent<_2dxFX_Outline>().enabled + ")");
        Press("1");
        Say("Pressed level 1 again: the screen fades and the level loads");
        // Waits up to three seconds for any scene other than the menu to become active.
        Host.RunUntil(() => Host.ActiveSceneName != "StartMenu", 3f);
        Say("Loaded scene: " + Host.ActiveSceneName);
        // The level may be reached through the intro scene; its end is forced by calling
        // LoadLevelAfterIntro, then the run waits for scene "1".
        if (Host.ActiveSceneName == "CutSceneManager")
        {
            Host.Run(1f);
            UnityEngine.Object.FindObjectOfType<LoadMainMenu>().LoadLevelAfterIntro();
            Say("The intro ends and calls LoadLevelAfterIntro");
            Host.RunUntil(() => Host.ActiveSceneName == "1", 3f);
        }
        Host.Run(1f);
        Say("Loaded scene: " + Host.ActiveSceneName + "; music: " + sound.musicSource.clip?.name);

        var player = UnityEngine.Object.FindObjectOfType<Player>();
        Say("The player stands on the floor at " + player.transform.position + "; lives " + ReSpawnManager.instance.Lives);
        Input.SetAxis("Horizontal", 1);
        Say("Holding Right");
        // The floor runs right past the checkpoint at x 15, so holding Right reaches it and moves
        // the respawn point off its default.
        Host.RunUntil(() => ReSpawnManager.instance.currentCheckPoint != ReSpawnManager.instance.defultPosition, 10f);
        Say("Checkpoint taken at " + ReSpawnManager.instance.currentCheckPoint);
        // The end of the level is detected by the fanfare clip appearing among the clips the
        // effects source has played.
        Host.RunUntil(() => sound.effectsSource.Played.Any(c => c.name == "FanFare"), 10f);
        Input.SetAxis("Horizontal", 0);
        Say("Reached the end at " + player.transform.position + ": music stopped (" + !sound.musicSource.isPlaying + "), fanfare played");
        Say("Level 2 unlocked: " + saved.levelsUnlocked + " level(s); saved: " + ES2.Exists("levelProgress") + " (" + ES2.Load<int>("levelProgress") + ")");
        // After the level is complete, waits up to eight seconds for the game to return to the
        // menu.
        Host.RunUntil(() => Host.ActiveSceneName == "StartMenu", 8f);
        Host.Run(0.5f);
        Say("Back at " + Host.ActiveSceneName + "; unlocked level buttons: " + string.Join(", ",
            Enumerable.Range(1, 6).Where(i => !GameObject.Find(i.ToString()).transform.Find("Lock").gameObject.activeSelf)));
        // Every script error the host collected is listed, and the exit code is 0 only when the
        // list is empty.
        foreach (var error in Host.Errors) Say("Script error: " + error);
        return Host.Errors.Count == 0 ? 0 : 1;
    }
}
