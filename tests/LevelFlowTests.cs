// The level's flow around the player: deaths and lives, checkpoints, the music trigger, the level end.
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : GameTest
{
    const float Frame = 0.02f;
    static Player Player => Find<Player>();
    static ReSpawnManager Respawn => ReSpawnManager.instance;
    static string LivesText => GameObject.Find("LivesText").GetComponent<Text>().text;
    static readonly Vector3 Stone = new Vector3(15, 1.5f, 0);

    static void Level(string name)
    {
        Load(name);
        Host.Run(1f, Frame);
    }

    static void Walk(float axis, float seconds)
    {
        Input.SetAxis("Horizontal", axis);
        Host.Run(seconds, Frame);
        Input.SetAxis("Horizontal", 0);
    }

    /// <summary>Runs until the level scene is built again, and asserts where the new player starts and its lives.</summary>
    static void RestartsWith(int lives, Vector3 at, float within = 2f)
    {
        var old = Player;
        Assert.True(Host.RunUntil(() => old == null, within, Frame), "the level reloads");
        Assert.Equal(at, Player.transform.position);
        Host.Step(Frame);
        Assert.Equal(lives, Respawn.Lives);
        Assert.Equal(lives.ToString(), LivesText);
    }

    [Fact]
    public void Death_CostsOneLife_AndTheLevelRestartsAtTheCheckpoint()
    {
        Level("1");
        Assert.Equal("3", LivesText);
        Respawn.currentCheckPoint = Stone;
        var player = Player;
        player.Damage(100);
        player.SpikeDeath();   // a second death while dying costs nothing more
        Assert.Equal(2, Respawn.Lives);
        Assert.Contains(player.deadFx, BetterSoundManager.instance.effectsSource.Played);
        RestartsWith(2, Stone);
        Assert.Equal(100f, Player.hitPoints);
        NoScriptErrors();
    }

    [Fact]
    public void NoLivesLeft_WithAdRemovalBought_Gives30LivesAtTheStart()
    {
        PlayerPrefs.SetInt("AdRemovePurchased", 1);
        Level("1");
        Assert.Equal(30, Respawn.Lives);
        Respawn.Lives = 1;
        Respawn.currentCheckPoint = Stone;
        Player.Damage(100);
        RestartsWith(30, Respawn.defultPosition);
        NoScriptErrors();
    }

    [Fact]
    public void NoLivesLeft_TheExtraLifePrompt_ClosedWithNo_Gives3LivesAtTheStart()
    {
        Level("1");
        // The ad is ready once the ping has come back (real time).
        Assert.True(Host.RunUntil(() => { Thread.Sleep(1); return Find<UnityAds>().AdisReadyToPlay; }, 5f, Frame));
        Respawn.Lives = 1;
        Respawn.currentCheckPoint = Stone;
        var prompt = Find<ExtraLifeAd>();
        Player.Damage(100);
        Host.Run(1f, Frame);
        Assert.Equal(Vector3.zero, prompt.transform.localPosition);
        Assert.True(SavedGameData.instance.AdPromtIsActive);

        var player = Player;
        Host.Run(2f, Frame);   // the level waits for an answer
        Assert.Equal(player, Player);
        Assert.Equal("0", LivesText);

        Press("NoButton");
        RestartsWith(3, Respawn.defultPosition);
        Assert.False(SavedGameData.instance.AdPromtIsActive);
        NoScriptErrors();
    }

    [Fact]
    public void NoLivesLeft_NoNetwork_ThePanelClosedWithOk_Gives3LivesAtTheStart()
    {
        Ping.Address = "";
        Level("1");
        Respawn.Lives = 1;
        Respawn.currentCheckPoint = Stone;
        Player.Damage(100);
        Host.Run(3f, Frame);
        var panel = Find<NoConnectionFound>();
        Assert.Equal(Vector3.zero, panel.transform.localPosition);
        Assert.Equal(0, Respawn.Lives);

        Press("OkButton");
        RestartsWith(3, Respawn.defultPosition);
        Assert.Null(Find<NoConnectionFound>());   // hidden again in the new scene
        NoScriptErrors();
    }

    [Fact]
    public void TouchingTheStone_SetsTheRespawnPointOnce_AndADeathRestartsThere()
    {
        Level("1");
        var fx = BetterSoundManager.instance.effectsSource.Played;
        Assert.Equal(Respawn.defultPosition, Respawn.currentCheckPoint);
        Walk(1, 2.5f);
        Assert.Equal(Stone, Respawn.currentCheckPoint);
        Assert.Equal(1, GameObject.Find("CheckPoint").GetComponent<Animator>().GetInteger("State"));
        Assert.Single(fx, c => c.name == "CheckPointFx");

        Scenes.Spikes(Player.transform.position + new Vector3(2, -0.55f, 0), 1);
        Walk(1, 0.5f);
        RestartsWith(2, Stone);
        Host.Run(0.5f, Frame);   // respawning on the stone lights it again, silently
        Assert.Equal(1, GameObject.Find("CheckPoint").GetComponent<Animator>().GetInteger("State"));
        Assert.Single(fx, c => c.name == "CheckPointFx");

        var further = new Vector3(30, 1.5f, 0);   // as a stone further on would set it
        Respawn.currentCheckPoint = further;
        Walk(-1, 1f);
        Walk(1, 1.5f);   // back over the stone
        Assert.Equal(further, Respawn.currentCheckPoint);
        Assert.Single(fx, c => c.name == "CheckPointFx");
        NoScriptErrors();
    }

    [Fact]
    public void TheMusicTrigger_ChangesTheMusicTheFirstTimeOnly()
    {
        Level("1");
        var music = BetterSoundManager.instance.musicSource;
        Assert.Equal("Level1Music", music.clip.name);
        Player.transform.position = new Vector3(23, 0.8f, 0);
        Walk(1, 1f);
        Assert.Equal("Level1Part2Music", music.clip.name);
        Assert.True(music.isPlaying);
        Walk(-1, 1f);
        Walk(1, 1f);
        Assert.Single(music.Played, c => c.name == "Level1Part2Music");
        NoScriptErrors();
    }

    [Theory]
    [InlineData("1", "StartMenu", 1.5f)]
    [InlineData("6", "Ending", 1f)]
    public void TheLevelEnd_StopsTheMusic_PlaysTheFanfareOnce_SavesTheNextLevel_ThenFadesAndLoads(string level, string next, float fade)
    {
        Level(level);
        var sound = BetterSoundManager.instance;
        var fadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();
        Player.transform.position = new Vector3(38, 0.8f, 0);
        Input.SetAxis("Horizontal", 1);
        Assert.True(Host.RunUntil(() => sound.effectsSource.Played.Any(c => c.name == "FanFare"), 1f, Frame));
        Input.SetAxis("Horizontal", 0);
        float reached = Time.time;
        int unlocked = int.Parse(level) + 1;
        Assert.False(sound.musicSource.isPlaying);
        Assert.Equal(unlocked, SavedGameData.instance.levelsUnlocked);
        Assert.Equal(unlocked, ES2.Load<int>("levelProgress"));

        Host.RunUntil(() => Time.time >= reached + 3.1f, 4f, Frame);   // the player stays in the trigger
        Assert.Single(sound.effectsSource.Played, c => c.name == "FanFare");
        Assert.Equal(0f, fadeScreen.color.a);
        Host.Run(0.5f, Frame);
        Assert.True(fadeScreen.color.a > 0);
        Assert.Equal(level, Host.ActiveSceneName);
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == next, 2f, Frame));
        Assert.InRange(Time.time - reached, 3.2f + fade - 0.05f, 3.2f + fade + 0.05f);
        NoScriptErrors();
    }
}
