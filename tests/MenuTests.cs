// The start menu, saved progress, level select, the intro, pause and sound.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Finds the level button named by its number and reports whether its "Lock" child is active,
    /// so true means the level is still locked; a missing button makes the transform access throw.
    /// </summary>
    static bool LockShown(int level) => GameObject.Find(level.ToString()).transform.Find("Lock").gameObject.activeSelf;

    [Fact]
    public void StartMenuLoadsProgressPlaysMenuMusicAndHidesUnlockedLocks()
    {
        // The progress is saved before the menu loads so the menu reads it at start; a stored 3
        // opens levels 1 to 3 and leaves 4 to 6 locked.
        ES2.Save(3, "levelProgress");
        Load("StartMenu");
        Assert.Equal(3, SavedGameData.instance.levelsUnlocked);
        Assert.Equal("MenuMusic", BetterSoundManager.instance.musicSource.clip.name);
        Assert.True(BetterSoundManager.instance.musicSource.isPlaying);
        // Range(1, 6) yields levels 1 through 6 in order, matched position by position against the
        // expected lock states.
        Assert.Equal(new[] { false, false, false, true, true, true }, Enumerable.Range(1, 6).Select(LockShown));
        NoScriptErrors();
    }

    [Fact]
    public void ReturningToTheMenuRemovesTheKeptReSpawnManagerSoLivesStartAfresh()
    {
        Load("1");
        // Lives are lowered to 1 so that a later count of 3 can only come from a new manager.
        ReSpawnManager.instance.Lives = 1;
        SceneManagerLoad("StartMenu");
        // Going to the menu must destroy the manager kept across scenes; if it survived, level 1
        // would restart with the 1 life set above.
        Assert.Null(GameObject.Find("ReSpawnManager"));
        SceneManagerLoad("1");
        Assert.Equal(3, ReSpawnManager.instance.Lives);
    }

    [Fact]
    public void ReturningToTheMenuKeepsOneUI()
    {
        // Menu, level, menu, menu: the repeated menu load checks that coming back does not add
        // another kept UI object each time.
        Load("StartMenu");
        SceneManagerLoad("1");
        SceneManagerLoad("StartMenu");
        SceneManagerLoad("StartMenu");
        Assert.Single(Object.FindObjectsOfType<UIDontDestroy>());
        NoScriptErrors();
    }

    /// <summary>
    /// Loads through Unity's SceneManager rather than the Load helper, then steps two frames; the
    /// tests read the new scene only after these steps.
    /// </summary>
    static void SceneManagerLoad(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Host.Step();
        Host.Step();
    }

    [Fact]
    public void ProgressIsSavedOnlyWhenItMovesForwardAndSurvivesARestart()
    {
        Load("StartMenu");
        // A first start finds no save and opens only level 1.
        Assert.False(ES2.Exists("levelProgress"));
        Assert.Equal(1, SavedGameData.instance.levelsUnlocked);
        // UnlockLevel(3) stores 4, the level after the finished one; UnlockLevel(1) would store 2,
        // lower than 4, so the saved value must stay 4.
        SavedGameData.instance.UnlockLevel(3);
        SavedGameData.instance.UnlockLevel(1);
        Assert.Equal(4, ES2.Load<int>("levelProgress"));

        // The world is rebuilt so the 4 can only come back from the save.
        FreshWorld();
        Load("StartMenu");
        Assert.Equal(4, SavedGameData.instance.levelsUnlocked);
    }

    [Fact]
    public void AllLevelsUnlockedShowsSixWithoutSaving()
    {
        Host.RegisterScene("Unlocked", () =>
        {
            // The object is inactive while the component is added, so allLevelsUnlocked is set
            // before the component's Awake runs on activation.
            var go = new GameObject("SavedGameData");
            go.SetActive(false);
            go.AddComponent<SavedGameData>().allLevelsUnlocked = true;
            go.SetActive(true);
        });
        Host.LoadScene("Unlocked");
        Assert.Equal(6, SavedGameData.instance.levelsUnlocked);
        // With every level forced open the count is 6, and nothing is written to the save.
        Assert.False(ES2.Exists("levelProgress"));
    }

    [Fact]
    public void DeletingTheSaveClearsProgressAndKeysAndShowsEveryLockButTheFirst()
    {
        ES2.Save(5, "levelProgress");
        PlayerPrefs.SetInt("IntroWatched", 1);
        PlayerPrefs.SetInt("Cat3", 1);
        Load("StartMenu");
        Press("DeleteSaveButton");
        Assert.False(ES2.Exists("levelProgress"));
        // GetInt gives 0 for an absent key, so 0 passes whether the key was deleted or reset.
        Assert.Equal(0, PlayerPrefs.GetInt("IntroWatched"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cat3"));
        Assert.Equal(1, SavedGameData.instance.levelsUnlocked);
        Assert.Equal(new[] { false, true, true, true, true, true }, Enumerable.Range(1, 6).Select(LockShown));
    }

    [Fact]
    public void FirstPressHighlightsSecondPressPlaysTheIntroOnceThenLoadsTheLevel()
    {
        Load("StartMenu");
        // The first press only arms level 1 and turns on its outline; the full second that follows
        // shows it loads nothing.
        Press("1");
        Assert.True(GameObject.Find("1").GetComponent<_2dxFX_Outline>().enabled);
        Host.Run(1f);
        Assert.Equal("StartMenu", Host.ActiveSceneName);
        Press("1");
        // The second press starts a delayed load: still on the menu at 1.4 s, switched by 1.6 s.
        Host.Run(1.4f);
        Assert.Equal("StartMenu", Host.ActiveSceneName);
        Host.Run(0.2f);
        // The intro scene comes first because IntroWatched was unset, and watching it sets the key
        // to 1.
        Assert.Equal("CutSceneManager", Host.ActiveSceneName);
        Assert.Equal(1, PlayerPrefs.GetInt("IntroWatched"));

        Load("StartMenu");
        Press("1");
        // With IntroWatched now 1, two presses go straight to level 1's scene.
        Press("1");
        Host.Run(1.6f);
        Assert.Equal("1", Host.ActiveSceneName);
    }

    [Fact]
    public void ALockedLevelLoadsNothingAndAnotherButtonReArms()
    {
        Load("StartMenu");
        // On a fresh save level 3 is locked, so two presses on it load nothing; pressing 2 then 1
        // leaves 1 merely armed, since a press on another button re-arms rather than loads.
        Press("3");
        Press("3");
        Press("2");
        Press("1");
        Host.Run(2f);
        Assert.Equal("StartMenu", Host.ActiveSceneName);
        Assert.False(GameObject.Find("3").GetComponent<_2dxFX_Outline>().enabled);
    }

    [Fact]
    public void BossRushSetsTheFlagAndLoadsItsScene()
    {
        Load("StartMenu");
        Press("BossRushButton");
        Host.Run(1.6f);
        Assert.True(SavedGameData.instance.IsBossRush);
        Assert.Equal("BossRush", Host.ActiveSceneName);
    }

    [Fact]
    public void SimpleUIFadesToOpaqueBlackAndLoadsAfterTheDelay()
    {
        Load("StartMenu");
        var image = GameObject.Find("FadeScreen").GetComponent<Image>();
        // A one-second fade and a two-second delayed load start together: alpha is mid-way at 0.5
        // s, opaque black at 1.1 s while the menu is still shown, and Ending is active at 2.1 s.
        SimpleUI.Instance.FadeOut(image, 1f);
        SimpleUI.Instance.LoadLevelDelay("Ending", 2f);
        Host.Run(0.5f);
        Assert.InRange(image.color.a, 0.3f, 0.7f);
        Host.Run(0.6f);
        Assert.Equal(Color.black, image.color);
        Assert.Equal("StartMenu", Host.ActiveSceneName);
        Host.Run(1f);
        Assert.Equal("Ending", Host.ActiveSceneName);
    }

    [Fact]
    public void TheIntroAndTheEndingFadeInThenLoadTheirScenes()
    {
        Load("CutSceneManager");
        var intro = Find<LoadMainMenu>();
        intro.LoadLevelAfterIntro();
        Host.Run(0.55f);
        // After 0.55 s the intro image's alpha is 1 to one decimal place; level 1 then loads
        // within the next second.
        Assert.Equal(1f, intro._image.color.a, 1);
        Host.RunUntil(() => Host.ActiveSceneName != "CutSceneManager", 1f);
        Assert.Equal("1", Host.ActiveSceneName);

        Load("Ending");
        Find<LoadMainMenu>().GoToMainMenu();
        Host.RunUntil(() => Host.ActiveSceneName != "Ending", 1f);
        Assert.Equal("StartMenu", Host.ActiveSceneName);
    }

    [Fact]
    public void AfterTheLastLevelTheEndingReturnsToAMenuWithAllSixLevelsOpen()
    {
        Load("StartMenu");
        // UnlockLevel(6) opens the level after 6, so the menu must show no lock on any of the six
        // buttons.
        SavedGameData.instance.UnlockLevel(6);   // as level 6's end does
        Load("Ending");
        Find<LoadMainMenu>().GoToMainMenu();
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "StartMenu", 1f));
        // One more frame passes after the switch before the locks are read.
        Host.Step();
        Assert.All(Enumerable.Range(1, 6), level => Assert.False(LockShown(level)));
        NoScriptErrors();
    }

    [Fact]
    public void ThePauseButtonTogglesTimeAndMusicButNotWhileTheAdPromptIsUp()
    {
        Load("1");
        var music = BetterSoundManager.instance.musicSource;
        Assert.True(music.isPlaying);
        // Each press flips the time scale between 0 and 1 and pauses or resumes the music with it.
        Press("PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.True(PauseManager.instance.gameIsPaused);
        Assert.False(music.isPlaying);
        Press("PauseButton");
        Assert.Equal(1, Time.timeScale);
        Assert.True(music.isPlaying);

        // While the ad prompt flag is set, a press changes neither the time scale nor the paused
        // state.
        SavedGameData.instance.AdPromtIsActive = true;
        Press("PauseButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseManager.instance.gameIsPaused);
    }

    [Fact]
    public void ThePauseMenuShowsHidesAndReturnsToTheOverworld()
    {
        Load("1");
        // Resources.FindObjectsOfTypeAll also finds the inactive pause menu, and Single requires
        // exactly one.
        var menu = Resources.FindObjectsOfTypeAll<PauseMenu>().Single();
        // ShowPauseMenu toggles: the first call shows the menu, centred vertically after a frame,
        // and the second hides it.
        menu.ShowPauseMenu();
        Host.Step();
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(Screen.height / 2, menu.transform.position.y);
        menu.ShowPauseMenu();
        Assert.False(menu.gameObject.activeSelf);

        Press("PauseButton");
        // Returning from a paused game puts the time scale back to 1 before StartMenu becomes
        // active a frame later.
        menu.RetunToOverWorld();
        Assert.Equal(1, Time.timeScale);
        Host.Step();
        Assert.Equal("StartMenu", Host.ActiveSceneName);
    }

    [Fact]
    public void MainGameManagerTogglesTimeAndRegistersObjects()
    {
        Load("1");
        var manager = MainGameManager.instance;
        var thing = new GameObject("Thing");
        manager.AddEnemyToList(thing);
        manager.AddPowerUpPlatformsToList(thing);
        manager.AddProjectileToList(thing);
        Assert.Contains(thing, manager.AllEnemies);
        Assert.Contains(thing, manager.AllPowerUpsPlatforms);
        manager.PauseGame();
        Assert.Equal(0, Time.timeScale);
        manager.PauseGame();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MusicChangesFadesOutAndEffectsPlay()
    {
        Load("StartMenu");
        var sound = BetterSoundManager.instance;
        sound.ChangeMusicClip(Scenes.Clip("Other"));
        Assert.Equal("Other", sound.musicSource.clip.name);
        Assert.True(sound.musicSource.isPlaying);

        // A null clip fades the music out rather than stopping it: about half volume after 1 s,
        // silent by 2.1 s.
        sound.ChangeMusicClip(null);
        Host.Run(1f);
        Assert.InRange(sound.musicSource.volume, 0.4f, 0.6f);
        Host.Run(1.1f);
        Assert.True(sound.musicSource.volume <= 0);

        // New music set while a fade runs plays at full volume; the fade ends there.
        sound.ChangeMusicClip(Scenes.Clip("Other"));
        sound.ChangeMusicClip(null);
        Host.Run(0.5f);
        sound.ChangeMusicClip(Scenes.Clip("MenuMusic"));
        Host.Run(1f);
        Assert.Equal(sound.masterMusicVolume, sound.musicSource.volume);

        // Played records each clip sent to the effects source; the looped effect uses its own
        // source, started and stopped separately.
        sound.PlaySoundFx(Scenes.Clip("Boom"));
        Assert.Equal("Boom", sound.effectsSource.Played.Last().name);
        sound.PlaySoundFxLooped(Scenes.Clip("Loop"));
        Assert.True(sound.effectsSourceLoop.isPlaying);
        sound.StopSoundFxLooped();
        Assert.False(sound.effectsSourceLoop.isPlaying);
    }

    [Fact]
    public void SlidersSetTheVolumesAndTheEffectsSliderBleepsAtMostEveryThirdOfASecond()
    {
        Load("StartMenu");
        var sound = BetterSoundManager.instance;
        GameObject.Find("MusicSlider").GetComponent<Slider>().value = 0.25f;
        Assert.Equal(0.25f, sound.musicSource.volume);
        var fx = GameObject.Find("FXSlider").GetComponent<Slider>();
        // Two changes in one frame give a single "Bleep"; after 0.35 s another change bleeps
        // again, so bleeps come at most about once per third of a second.
        fx.value = 0.5f;
        fx.value = 0.4f;
        Assert.Equal(0.4f, sound.effectsSource.volume);
        Assert.Single(sound.effectsSource.Played, c => c.name == "Bleep");
        Host.Run(0.35f);
        fx.value = 0.3f;
        Assert.Equal(2, sound.effectsSource.Played.Count(c => c.name == "Bleep"));
    }

    [Fact]
    public void TheSoundTestPlaysAChosenTrackAndClosingResumesTheMusic()
    {
        Load("StartMenu");
        var sound = BetterSoundManager.instance;
        var test = Find<SoundTest>();
        // Playing track 4 stops the menu music and plays "Track4" on the effects source.
        test.PlayTrack(4);
        Assert.False(sound.musicSource.isPlaying);
        Assert.Equal("Track4", sound.effectsSource.Played.Last().name);
        // Track 9 adds nothing to the played list.
        test.PlayTrack(9);
        Assert.Single(sound.effectsSource.Played);
        // Closing resumes the music at once; the panel is hidden within 0.6 s.
        test.CloseTest();
        Assert.True(sound.musicSource.isPlaying);
        Host.Run(0.6f);
        Assert.False(test.gameObject.activeSelf);

        Find<UIKraino>().PlaySound();
        Assert.Equal("Boom", sound.effectsSource.Played.Last().name);
    }
}
