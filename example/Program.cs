// The example: starts the game as the player would, from the start menu, and prints what happens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Say(string line) => Console.WriteLine(line);

    static void Press(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    public static int Main()
    {
        Host.Reset();
        Scenes.RegisterAll();
        Say("Saved games are kept in " + Application.persistentDataPath);
        Host.LoadScene("StartMenu");
        Host.Run(0.5f);
        var saved = SavedGameData.instance;
        var sound = BetterSoundManager.instance;
        Say("StartMenu: progress loaded, " + saved.levelsUnlocked + " level(s) unlocked; music: " + sound.musicSource.clip?.name);
        var open = Enumerable.Range(1, 6).Where(i => !GameObject.Find(i.ToString()).transform.Find("Lock").gameObject.activeSelf);
        Say("Unlocked level buttons: " + string.Join(", ", open));

        Press("1");
        Host.Run(0.2f);
        Say("Pressed level 1: its outline flashes (" + GameObject.Find("1").GetComponent<_2dxFX_Outline>().enabled + ")");
        Press("1");
        Say("Pressed level 1 again: the screen fades and the level loads");
        Host.RunUntil(() => Host.ActiveSceneName != "StartMenu", 3f);
        Say("Loaded scene: " + Host.ActiveSceneName);
        if (Host.ActiveSceneName == "CutSceneManager")
        {
            Host.Run(1f);
            UnityEngine.Object.FindObjectOfType<LoadMainMenu>().LoadLevelAfterIntro();
            Say("The intro ends and calls LoadLevelAfterIntro");
            Host.RunUntil(() => Host.ActiveSceneName == "1", 3f);
        }
        Host.Run(1f);
        Say("Loaded scene: " + Host.ActiveSceneName + "; music: " + sound.musicSource.clip?.name);
        foreach (var error in Host.Errors) Say("Script error: " + error);
        return Host.Errors.Count == 0 ? 0 : 1;
    }
}
