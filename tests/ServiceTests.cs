// Ads, buying ad removal, the network check, and the menu backdrop's scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.PostProcessing;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
    const string AdShown = "The ad was successfully shown.";
    /// <summary>
    /// Counts only the exact success line, so a skipped or failed ad does not count.
    /// </summary>
    static int AdsShown => Host.Log.Count(l => l == AdShown);
    /// <summary>
    /// The panel is often inactive, and FindObjectsOfTypeAll still finds it.
    /// </summary>
    static GameObject NoConnectionPanel => Resources.FindObjectsOfTypeAll<NoConnectionFound>().Single().gameObject;

    /// <summary>Loads a scene and, once its network check has its answer, runs the first frame.</summary>
    static void Arrive(string scene)
    {
        Host.LoadScene(scene);
        // The scene's first frame must see the network check's result; stepping first would run
        // the menu with no answer yet.
        Ping.WaitForReplies(5000);
        Host.Step();
    }

    static void VisitMenu() => Arrive("StartMenu");

    /// <summary>Level 1 from its end: the level complete returns to the menu, whose first frame runs
    /// once its network check has its answer.</summary>
    static void FinishALevel()
    {
        Load("1");
        Find<Player>().transform.position = GameObject.Find("LevelEnd").transform.position;
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "StartMenu", 6));
        // Loading the menu starts a new check, so its reply is awaited again before the first menu
        // frame.
        Ping.WaitForReplies(5000);
        Host.Step();
    }

    [Fact]
    public void TheMenuAdSkipsTheFirstVisitAndShowsOnAReturnFromALevel()
    {
        VisitMenu();
        Assert.True(BetterSoundManager.instance.StartOfGame);
        // The first visit is the start of the game, so no ad shows.
        Assert.Equal(0, AdsShown);
        Assert.False(GameObject.Find("GameCenter"));
        Assert.True(GameObject.Find("GCAManager"));

        FinishALevel();
        Assert.Equal(1, AdsShown);
        Assert.Equal(3, BetterSoundManager.instance.TimesAtHomeMenu);
        Assert.False(Find<UnityAds>().GetComponent<Image>().enabled);

        VisitMenu();
        // Coming back to the menu without finishing a level shows no further ad.
        Assert.Equal(1, AdsShown);
        Assert.False(NoConnectionPanel.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void ASkippedMenuAdIsPutAwayWithoutError()
    {
        // Set before any ad is requested, so the return from the level gets a skipped result.
        Advertisement.NextResult = ShowResult.Skipped;
        VisitMenu();
        FinishALevel();
        Assert.Contains("The ad was skipped before reaching the end.", Host.Log);
        Assert.False(Find<UnityAds>().GetComponent<Image>().enabled);
        NoScriptErrors();
    }

    [Fact]
    public void WithNoNetworkTheMenuShowsTheNoConnectionPanelAfterTenSeconds()
    {
        VisitMenu();
        // Changed only after the first visit, so the network check fails just on the return from
        // the level.
        Ping.Address = "";
        FinishALevel();
        // Runs of 9.9 and then 0.2 seconds bracket the ten-second delay: the panel is still
        // off-centre, then slid in to local zero.
        Host.Run(9.9f);
        Assert.NotEqual(Vector3.zero, NoConnectionPanel.transform.localPosition);
        Host.Run(0.2f);
        Assert.True(NoConnectionPanel.activeSelf);
        Assert.Equal(Vector3.zero, NoConnectionPanel.transform.localPosition);
        Press("OkButton");
        Assert.False(NoConnectionPanel.activeSelf);
        // With no network, no ad is shown.
        Assert.Equal(0, AdsShown);
        NoScriptErrors();
    }

    [Fact]
    public void BuyingAdRemovalFailsUnpaidAndOnceTheStorePaysItIsKeptAndEndsTheMenuAds()
    {
        VisitMenu();
        Press("NoAdsButton");
        Assert.Contains(Host.Log, l => l.StartsWith("OnPurchaseFailed") && l.Contains("'noads'"));
        // A failed purchase must leave both the saved flag and the stored key untouched.
        Assert.Equal(0, SavedGameData.instance.AdRemovePurchased);
        Assert.False(PlayerPrefs.HasKey("AdRemovePurchased"));
        Press("RestoreButton");
        Assert.Contains(Host.Log, l => l.StartsWith("RestorePurchases FAIL. Not supported on this platform"));

        UnityPurchasing.TestPays = true;
        // TestPays is static, so finally resets it even if Press throws; otherwise later tests
        // would be paid for.
        try { Press("NoAdsButton"); }
        finally { UnityPurchasing.TestPays = false; }
        Assert.Equal(1, SavedGameData.instance.AdRemovePurchased);

        // A fresh world and menu visit show the purchase is read back rather than held in memory.
        FreshWorld();
        VisitMenu();
        Assert.Equal(1, SavedGameData.instance.AdRemovePurchased);
        FinishALevel();
        Assert.True(Find<UnityAds>().NoAds);
        Assert.Equal(0, AdsShown);
        // With ads removed, the menu visit counter is not advanced.
        Assert.Equal(0, BetterSoundManager.instance.TimesAtHomeMenu);
        NoScriptErrors();
    }

    static readonly Vector3 CheckPoint = new Vector3(15, 1.5f, 0);

    /// <summary>In level 1, past the checkpoint, the player dies on the last life.</summary>
    static void DieOnTheLastLife()
    {
        Arrive("1");
        ReSpawnManager.instance.currentCheckPoint = CheckPoint;
        // With one life left, the spike death below is the last one.
        ReSpawnManager.instance.Lives = 1;
        Find<Player>().SpikeDeath();
        Ping.WaitForReplies(5000);
        // The result is not asserted, because each caller checks for the prompt or the panel
        // itself.
        Host.RunUntil(() => SavedGameData.instance.AdPromtIsActive || NoConnectionPanel.activeSelf, 2);
    }

    [Theory]
    [InlineData("YesButton", ShowResult.Finished, 1, true)]
    [InlineData("YesButton", ShowResult.Skipped, 3, false)]
    [InlineData("NoButton", ShowResult.Finished, 3, false)]
    public void TheExtraLifePromptRestartsTheLevel(string button, ShowResult result, int lives, bool atCheckPoint)
    {
        Advertisement.NextResult = result;
        DieOnTheLastLife();
        var prompt = Find<ExtraLifeAd>();
        Assert.Equal(Vector3.zero, prompt.transform.localPosition);
        var player = Find<Player>();
        Press(button);
        Assert.False(SavedGameData.instance.AdPromtIsActive);
        // A different Player instance shows the level has been reloaded.
        Assert.True(Host.RunUntil(() => Find<Player>() != null && Find<Player>() != player, 2));
        Assert.Equal(lives, ReSpawnManager.instance.Lives);
        Assert.Equal(atCheckPoint ? CheckPoint : ReSpawnManager.instance.defultPosition, ReSpawnManager.instance.currentCheckPoint);
        Assert.Equal(ReSpawnManager.instance.currentCheckPoint.x, Find<Player>().transform.position.x);
        // An ad is attempted only when the player accepts.
        Assert.Equal(button == "YesButton", Host.Log.Any(l => l.StartsWith("The ad was")));
        NoScriptErrors();
    }

    [Fact]
    public void AnExtraLifeAdThatNeverComesReadyFailsAfterTenSecondsAndRestartsWithThreeLives()
    {
        DieOnTheLastLife();
        // Changed after the death, so the prompt was offered while an ad was ready.
        Advertisement.Ready = false;   // the network went since the level began
        var player = Find<Player>();
        Press("YesButton");
        // Runs of 9.5 and then up to 1 second bracket the ten-second wait before the failure
        // restarts the level.
        Host.Run(9.5f);
        Assert.Equal(player, Find<Player>());
        Assert.True(Host.RunUntil(() => Find<Player>() != null && Find<Player>() != player, 1));
        Assert.Equal(3, ReSpawnManager.instance.Lives);
        Assert.Equal(ReSpawnManager.instance.defultPosition, ReSpawnManager.instance.currentCheckPoint);
        // The expected error is asserted exactly, so NoScriptErrors is not called here.
        Assert.Equal(new[] { "Error: The ad failed to be shown." }, Host.Errors);
    }

    [Fact]
    public void WithNoNetworkADeathOnTheLastLifeShowsTheNoConnectionPanelAndOkRestartsWithThreeLives()
    {
        Ping.Address = "";
        DieOnTheLastLife();
        Assert.False(Find<UnityAds>().AdisReadyToPlay);
        Assert.True(NoConnectionPanel.activeSelf);
        Assert.False(SavedGameData.instance.AdPromtIsActive);
        var player = Find<Player>();
        Press("OkButton");
        Assert.True(Host.RunUntil(() => Find<Player>() != null && Find<Player>() != player, 2));
        Assert.Equal(3, ReSpawnManager.instance.Lives);
        Assert.Equal(ReSpawnManager.instance.defultPosition, ReSpawnManager.instance.currentCheckPoint);
        NoScriptErrors();
    }

    static void LoadBackdrop()
    {
        Host.RegisterScene("Backdrop", Scenes.Backdrop);
        Load("Backdrop");
    }

    [Fact]
    public void LightningFlashesTheSkyWithThunderThenFadesAndRandomStrikesComeAtLeastSevenSecondsApart()
    {
        LoadBackdrop();
        var sky = GameObject.Find("Sky").GetComponent<SpriteRenderer>().material;
        var played = BetterSoundManager.instance.effectsSource.Played;
        Find<MoveUIPanel>().CallLighting();
        // The flash holds at 2 for about a second, is near 0.5 at two seconds, and is at or below
        // 0 by 3.1 seconds.
        Assert.Equal(2, sky.GetFloat("_FlashAmount"));
        Assert.Equal("Thunder", played.Last().name);
        Host.Run(0.9f);
        Assert.Equal(2, sky.GetFloat("_FlashAmount"));
        Host.Run(1.1f);
        Assert.InRange(sky.GetFloat("_FlashAmount"), 0.4f, 0.6f);
        Host.Run(1.1f);
        Assert.True(sky.GetFloat("_FlashAmount") <= 0);

        // The seed stands for the thunder already played, so the count check adds only new
        // strikes.
        var strikes = new List<float> { 0 };
        // The predicate never succeeds, so this runs the full 60 seconds as a per-frame hook.
        Host.RunUntil(() =>
        {
            if (played.Count(c => c.name == "Thunder") > strikes.Count) strikes.Add(Time.time);
            return false;
        }, 60);
        Assert.True(strikes.Count >= 3);
        // Each pair of neighbouring strike times must be at least seven seconds apart.
        Assert.All(strikes.Zip(strikes.Skip(1), (a, b) => b - a), gap => Assert.True(gap >= 7));
        NoScriptErrors();
    }

    [Fact]
    public void ScrollingPiecesJumpAheadOnceOutOfViewSoTheBackgroundRepeats()
    {
        LoadBackdrop();
        Transform cloud0 = GameObject.Find("Clouds0").transform, cloud1 = GameObject.Find("Clouds1").transform;
        Transform ground0 = GameObject.Find("Ground0").transform, ground1 = GameObject.Find("Ground1").transform;
        Assert.True(Host.RunUntil(() => cloud0.position.x > cloud1.position.x, 10));
        // 14.22 is 2 × 7.11: the cloud that left the view jumps two widths ahead of the other.
        Assert.Equal(14.22f, cloud0.position.x - cloud1.position.x, 2);
        Assert.True(cloud0.position.x - 7.11f < 10.24f);
        Assert.True(Host.RunUntil(() => ground0.position.x > ground1.position.x, 10));
        // Ground pieces are 20 apart after the jump.
        Assert.Equal(20, ground0.position.x - ground1.position.x, 2);
        Assert.True(ground1.position.x > -20);
    }

    [Fact]
    public void TheTitleLogoTakesTapsOnlyOnItsOpaquePixels()
    {
        LoadBackdrop();
        var filter = Find<AlphaRaycastFilter>();
        // The camera argument is null, so the result depends only on where the tap falls.
        Assert.False(filter.IsRaycastLocationValid(new Vector2(-50, 0), null));
        Assert.True(filter.IsRaycastLocationValid(new Vector2(50, 0), null));
    }

    [Fact]
    public void TheTitlePanelTakesItsSiblingIndexAtStartAndOnChangeIndex()
    {
        LoadBackdrop();
        var panel = Find<TransformGetSiblingIndex>();
        var canvas = panel.transform.parent;
        Assert.Equal(0, panel.transform.GetSiblingIndex());
        int canvasIndex = canvas.GetSiblingIndex();
        panel.ChangeIndex(1);
        Assert.Equal(1, panel.transform.GetSiblingIndex());
        // Moving the panel to index 1 leaves Fog first under the canvas, while the canvas keeps
        // its own index.
        Assert.Equal("Fog", canvas.GetChild(0).name);
        Assert.Equal(canvasIndex, canvas.GetSiblingIndex());
    }

    [Fact]
    public void TheMaterialFactoryKeepsOneMaterialPerShaderAndDisposeDestroysThem()
    {
        var factory = new MaterialFactory();
        var material = factory.Get("Unlit/Texture");
        Assert.Same(material, factory.Get("Unlit/Texture"));
        // The name is built from the part of the shader name after the slash: "Unlit/Texture"
        // gives "PostFX - Texture".
        Assert.Equal("PostFX - Texture", material.name);
        Assert.NotSame(material, factory.Get("Sprites/Default"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        factory.Dispose();
        // Destroy takes effect at the end of the frame, so a step is needed before Unity's == null
        // reports the material gone.
        Host.Step();
        Assert.True(material == null);
        // After Dispose, the cache is empty and Get builds a new material.
        Assert.NotSame(material, factory.Get("Unlit/Texture"));
    }
}
