// Hazards and platforms, each in a room with the player (dropped at x 1 from the respawn point), the
// managers and a camera that follows the player.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a one-off "Hazards" scene from the shared room plus the hazards under test,
/// then drives time with Host.Run, Host.Step and Host.RunUntil. It checks positions, animator
/// states, the player's hit points, the sounds played and camera shake. Room returns the scene's
/// player. Where a test needs the hazard itself, the builder lambda stores it in a local, which is
/// filled in during Room. Every test ends by asserting that no script logged an error.
/// </summary>
public class HazardTests : GameTest
{
    /// <summary>
    /// The scene is registered anew on each call, so its builder runs HazardRoom (with the pit when
    /// asked) and then pieces in the same load. The player returned is the one found after the load
    /// and one extra frame.
    /// </summary>
    static Player Room(Action pieces, bool pit = false)
    {
        Host.RegisterScene("Hazards", () => { Scenes.HazardRoom(pit); pieces(); });
        Load("Hazards");
        // The player's first frames show what registered in its room.
        Host.Step();
        return Find<Player>();
    }

    static MainGameManager Manager => MainGameManager.instance;
    /// <summary>
    /// Counts the effects source's Played entries by clip name, so a test can assert how often a
    /// sound went off, e.g. SmashFx exactly once after one drop.
    /// </summary>
    static int Played(string clip) => BetterSoundManager.instance.effectsSource.Played.Count(c => c.name == clip);
    // The camera follows the player on x, so while a shake runs it sits off the player.
    static bool Shaking(Player player) => Mathf.Abs(Camera.main.transform.position.x - player.transform.position.x) > 0.01f;
    /// <summary>
    /// The Controller2D flag for ground below is the tests' sign that the player has landed on, or
    /// is riding, something.
    /// </summary>
    static bool Standing(Player player) => player.GetComponent<Controller2D>().collisions.below;
    /// <summary>
    /// Equality within 0.001, for positions reached by movement that need not land on an exact
    /// float.
    /// </summary>
    static bool Near(float a, float b) => Mathf.Abs(a - b) < 0.001f;

    [Fact]
    public void LavaPlatformSinksWithItsRiderWhileDroppedThenRisesBackToItsStartAndStops()
    {
        LavaPlatform lava = null;
        // The platform is placed at x 1, where the player drops, so the player lands on it; this
        // room is built with its pit.
        var player = Room(() => lava = Scenes.LavaPlatform(new Vector3(1, 2, 0)), pit: true);
        Assert.Contains(lava.gameObject, Manager.AllPowerUpsPlatforms);
        Assert.Equal(2, lava.transform.position.y);

        // Starting at y 2, the platform must sink below y 1 within two seconds while the player
        // stands on it.
        Assert.True(Host.RunUntil(() => lava.transform.position.y < 1, 2));
        // The rider stays 1.05 above the platform's position, to two decimals, so it sinks with
        // the platform instead of being left behind.
        Assert.Equal(lava.transform.position.y + 1.05f, player.transform.position.y, 2);
        Assert.True(Standing(player));

        // Holding right and jump takes the player off. 0.1 s later the platform, no longer ridden,
        // must climb back past its start height of 2.
        Input.SetAxis("Horizontal", 1);
        Input.SetButton("Jump", true);
        Host.Run(0.1f);
        Assert.True(Host.RunUntil(() => lava.transform.position.y > 2, 2));
        Host.Run(0.5f);
        // Half a second later it must still be between 2 and 2.14, so it stops near its start
        // instead of going on rising.
        Assert.InRange(lava.transform.position.y, 2f, 2.14f);
        Assert.True(Host.RunUntil(() => Standing(player), 1));
        // The player, still holding right, must land somewhere past x 3, clear of the platform.
        Assert.True(player.transform.position.x > 3);
        NoScriptErrors();
    }

    [Fact]
    public void LavaTriggerStartsTheAcidRisingAndShakesTheCameraWhenThePlayerFirstEnters()
    {
        // The trigger at (1, 1) is where the player starts, so it is entered at once; the acid
        // starts at y -3.
        var player = Room(() => Scenes.LavaTrigger(new Vector3(1, 1, 0), new Vector3(5, -3, 0)));
        var acid = GameObject.Find("Acid").transform;
        // The acid must leave -3 within a second with the camera shaking, reach y 0 within two
        // seconds and hurt the player, then go back down to -3.
        Assert.True(Host.RunUntil(() => acid.position.y > -3, 1));
        Assert.True(Shaking(player));
        Assert.True(Host.RunUntil(() => Near(acid.position.y, 0), 2));
        Assert.True(player.hitPoints < 100);
        Assert.True(Host.RunUntil(() => Near(acid.position.y, -3), 2));
        NoScriptErrors();
    }

    [Fact]
    public void LavaBallSpawnerThrowsTheBallsOfItsPoolOnItsTimer()
    {
        LavaBallSpawner spawner = null;
        // With triggered false, the spawner at x 6 throws on its timer alone, from a pool of two
        // child balls. The true flag counts inactive children, since a pooled ball stays hidden
        // until it is thrown.
        Room(() => spawner = Scenes.LavaBallSpawner(new Vector3(6, 0, 0), 2, triggered: false));
        Assert.Contains(spawner.gameObject, Manager.AllEnemies);
        var balls = spawner.GetComponentsInChildren<LavaBall>(true);
        Assert.Equal(2, balls.Length);
        // The first ball shows within 0.1 s while the second stays hidden. 0.1 s later the first
        // is over 0.5 from the spawner, so it was thrown, not just shown.
        Assert.True(Host.RunUntil(() => balls[0].gameObject.activeSelf, 0.1f));
        Assert.False(balls[1].gameObject.activeSelf);

        Host.Run(0.1f);
        Assert.True(Vector3.Distance(balls[0].transform.position, spawner.transform.position) > 0.5f);
        // The second ball is still hidden 0.3 s further on and must appear within the next 0.2 s
        // beside the spawner, so throws come roughly 0.4 to 0.6 s apart.
        Host.Run(0.3f);
        Assert.False(balls[1].gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => balls[1].gameObject.activeSelf, 0.2f));
        Assert.True(Vector3.Distance(balls[1].transform.position, spawner.transform.position) < 0.5f);
        NoScriptErrors();
    }

    [Fact]
    public void WaveSpawnerThrowsWhileThePlayerStandsInItAndLeavesABallInFlightWhereItIs()
    {
        LavaBallSpawner spawner = null;
        // The triggered spawner is placed at the player's x 1, and its single ball starts hidden.
        var player = Room(() => spawner = Scenes.LavaBallSpawner(new Vector3(1, 0, 0), 1, triggered: true));
        var ball = spawner.GetComponentInChildren<LavaBall>(true).transform;
        Assert.False(ball.gameObject.activeSelf);

        // The first wave throws the ball; the next starts a second later, while it is still in the air.
        float longestStep = 0;
        Vector3 last = ball.position;
        bool wasActive = false;
        // Over 120 frames, longestStep keeps the largest one-frame move made between two frames in
        // which the ball was active. The range 0.1 to 1 requires that the ball moved, yet never
        // jumped back toward the spawner mid-flight.
        for (int frame = 0; frame < 120; frame++)
        {
            Host.Step();
            if (wasActive && ball.gameObject.activeSelf) longestStep = Mathf.Max(longestStep, Vector3.Distance(last, ball.position));
            wasActive = ball.gameObject.activeSelf;
            last = ball.position;
        }
        // The ball must still be active on the last frame.
        Assert.True(wasActive);
        Assert.InRange(longestStep, 0.1f, 1f);
        Assert.True(player.hitPoints < 100);
        NoScriptErrors();
    }

    [Fact]
    public void SpikeRowsPopUpOnTheirTimerOrUnderAFallingTriggerAndHurtThePlayer()
    {
        SpikeTile timed = null, triggered = null;
        var player = Room(() =>
        {
            // The timed row's tiles lie at x 0, 1 and 2, so the player dropped at x 1 stands on
            // the middle one; the other row, at x 6 to 8, is not on a timer.
            timed = Scenes.SpikeRow(new Vector3(0, 0.25f, 0), 3, onTimer: true);
            triggered = Scenes.SpikeRow(new Vector3(6, 0.25f, 0), 3, onTimer: false);
        });
        Assert.Contains(timed.gameObject, Manager.AllPowerUpsPlatforms);
        var tiles = timed.transform.Cast<Transform>().Select(t => t.GetComponent<Animator>()).ToArray();
        Assert.Equal(new[] { 0f, 1f, 2f }, tiles.Select(t => t.transform.position.x));

        // Within 1.5 s the timed row must pop up: each tile's animator State becomes 1, the player
        // loses hit points and SpikeFx plays.
        Assert.True(Host.RunUntil(() => player.hitPoints < 100, 1.5f));
        Assert.All(tiles, t => Assert.Equal(1, t.GetInteger("State")));
        Assert.True(Played("SpikeFx") > 0);

        var row = triggered.transform.Cast<Transform>().Select(t => t.GetComponent<Animator>()).ToArray();
        // The rock, made with "FallingTrigger", sits over x 7, the middle tile of the second row.
        // Half a second later only that tile's State is 1, giving 0, 1, 0.
        var rock = Scenes.Make("Rock", new Vector3(7, 0.6f, 0), null, "FallingTrigger");
        rock.Box(0.5f, 0.5f, true);
        Host.Run(0.5f);
        Assert.Equal(new[] { 0, 1, 0 }, row.Select(t => t.GetInteger("State")));
        NoScriptErrors();
    }

    [Fact]
    public void SpikeWallDropsShakesTheCameraRisesAndLoops()
    {
        SpikeWalls wall = null;
        // The wall at (6, 5) carries spikes at x 5, 6 and 7.
        var player = Room(() => wall = Scenes.SpikeWall(new Vector3(6, 5, 0)));
        Assert.Equal(new[] { 5f, 6f, 7f }, wall.transform.Cast<Transform>().Select(s => s.position.x));
        // Worked out: 5 - 4 + 2 / 1.8 = 1 + 1.111, about 2.111, the height where the dropped wall
        // must come to rest.
        float bottom = 5 - 4 + 2 / 1.8f;

        Assert.True(Host.RunUntil(() => Near(wall.transform.position.y, bottom), 2));
        // One frame after the wall reaches bottom, the camera shakes and SmashFx has played
        // exactly once. The wall must then rise to 5 within three seconds and start down again
        // within two.
        Host.Step();
        Assert.True(Shaking(player));
        Assert.Equal(1, Played("SmashFx"));
        Assert.True(Host.RunUntil(() => Near(wall.transform.position.y, 5), 3));
        Assert.True(Host.RunUntil(() => wall.transform.position.y < 5, 2));
        player.transform.position = new Vector3(6, 0.8f, 0); // under the wall as it drops again
        Assert.True(Host.RunUntil(() => player.hitPoints < 100, 1));
        NoScriptErrors();
    }

    [Fact]
    public void AVisibleSpikeTouchedByThePlayerSendsSpikeDeath()
    {
        // A single spike at the player's x 1 is touched straight away; the test expects lives of 2
        // within a second and DeadFx played once.
        Room(() => Scenes.Spikes(new Vector3(1, 0.25f, 0), 1));
        Assert.True(Host.RunUntil(() => ReSpawnManager.instance.Lives == 2, 1));
        Assert.Equal(1, Played("DeadFx"));
        NoScriptErrors();
    }

    [Fact]
    public void SideSpikeShakesThrustsSidewaysReturnsAndLoops()
    {
        sideSpike spike = null;
        // The side spike at (4, 1) is three units right of the player; the manager lists its
        // parent, not the spike itself.
        var player = Room(() => spike = Scenes.SideSpike(new Vector3(4, 1, 0)));
        Assert.Contains(spike.transform.parent.gameObject, Manager.AllPowerUpsPlatforms);
        var x = spike.transform;

        // Its first move is a shake that keeps x within 0.1 of 4 and plays ShakeFx once. It then
        // thrusts to x 2, hurting the player, returns to 4, and a second ShakeFx marks the next
        // loop.
        Assert.True(Host.RunUntil(() => x.position.x != 4, 0.5f));
        Assert.InRange(x.position.x, 3.9f, 4.1f);
        Assert.Equal(1, Played("ShakeFx"));
        Assert.True(Host.RunUntil(() => Near(x.position.x, 2), 1.5f));
        Assert.True(player.hitPoints < 100);
        Assert.True(Host.RunUntil(() => Near(x.position.x, 4), 2));
        Assert.True(Host.RunUntil(() => Played("ShakeFx") == 2, 1));
        NoScriptErrors();
    }

    [Fact]
    public void CrusherFallsOnThePlayerBelowShakesAndRisesBackWhileOneWithNothingBelowStays()
    {
        SmashBlock crusher = null, idle = null;
        // One crusher hangs at x 1.5 above the player at x 1, the other at x 8 with nobody below.
        var player = Room(() => { crusher = Scenes.Crusher(new Vector3(1.5f, 4, 0)); idle = Scenes.Crusher(new Vector3(8, 4, 0)); });
        var state = crusher.GetComponent<Animator>();

        // State 2 marks the landed crusher. It must then be at y 0.5 (three decimals), have hurt
        // the player, shaken the camera and played SmashFx once, before rising back to 4.
        Assert.True(Host.RunUntil(() => state.GetInteger("State") == 2, 2));
        Assert.Equal(0.5f, crusher.transform.position.y, 3);
        Assert.True(player.hitPoints < 100);
        Assert.True(Shaking(player));
        Assert.Equal(1, Played("SmashFx"));
        Assert.True(Host.RunUntil(() => Near(crusher.transform.position.y, 4), 3));
        // The crusher with nothing below has not moved at all.
        Assert.Equal(new Vector3(8, 4, 0), idle.transform.position);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(RollingTiles.MoveDirection.Left)]
    [InlineData(RollingTiles.MoveDirection.Right)]
    public void ConveyorPushesThePlayerItsWayUntilThePlayerLeavesIt(RollingTiles.MoveDirection direction)
    {
        // The player lands on the conveyor's far end from its way: x 1 of tiles at -1, 0, 1 or 1, 2, 3.
        float way = direction == RollingTiles.MoveDirection.Left ? -1 : 1;
        RollingTiles conveyor = null;
        var player = Room(() => conveyor = Scenes.Conveyor(new Vector3(way, 0.25f, 0), 3, direction));
        var tiles = conveyor.transform.Cast<Transform>().ToArray();
        // Left (way -1) gives tiles at -1, 0, 1; Right gives 1, 2, 3. Only the right-moving tiles
        // have their sprites flipped.
        Assert.Equal(new[] { 0f, 1f, 2f }.Select(x => x + way), tiles.Select(t => t.position.x));
        Assert.All(tiles, t => Assert.Equal(way > 0, t.GetComponent<SpriteRenderer>().flipX));
        var box = conveyor.GetComponent<BoxCollider2D>();
        // A 3 by 1 box offset 1 on x is centred on the middle tile and spans way - 0.5 to way +
        // 2.5, so the player at x 1 is inside it either way.
        Assert.Equal(new Vector2(3, 1), box.size);
        Assert.Equal(1, box.offset.x);

        Assert.True(Host.RunUntil(() => player.onMovingTile, 1));
        Host.Run(0.1f);
        // While riding, the player's horizontal velocity is 5 in the conveyor's direction; another
        // 0.1 s moves it 5 × 0.1 = 0.5 that way, to two decimals.
        Assert.Equal(5 * way, player.velocity.x);
        Assert.True(Standing(player));
        float x = player.transform.position.x;
        Host.Run(0.1f);
        Assert.Equal(x + way * 0.5f, player.transform.position.x, 2);

        Assert.True(Host.RunUntil(() => !player.onMovingTile, 2));
        // The box centre is at way + 1 and its half-width is 1.5, so a distance over 1.5 means the
        // player has been carried past the end.
        Assert.True(Mathf.Abs(player.transform.position.x - box.bounds.center.x) > 1.5f);
        NoScriptErrors();
    }

    [Fact]
    public void MovingPlatformCarriesItsRiderAndLeavesBehindOneThatJumpsOff()
    {
        RepeatingPlatforms platform = null;
        // The platform at (1, 2) moving right lies under the player's drop point.
        var player = Room(() => platform = Scenes.MovingPlatform(new Vector3(1, 2, 0), PlatfromMoveDirection.Right));
        Assert.True(Host.RunUntil(() => Standing(player), 1));
        // offset is the rider's x relative to the platform. After 0.5 s the platform has moved
        // over 0.9 and the offset is unchanged to three decimals.
        float start = platform.transform.position.x, offset = player.transform.position.x - start;
        Host.Run(0.5f);
        Assert.True(platform.transform.position.x > start + 0.9f);
        Assert.Equal(offset, player.transform.position.x - platform.transform.position.x, 3);

        // One jump frame lifts the player off. From then on the platform again moves over 0.9 in
        // 0.5 s while the player's x stays exactly where it was.
        Input.SetButton("Jump", true);
        Host.Step();
        float x = player.transform.position.x;
        start = platform.transform.position.x;
        Host.Run(0.5f);
        Assert.True(platform.transform.position.x > start + 0.9f);
        Assert.Equal(x, player.transform.position.x);
        NoScriptErrors();
    }

    [Fact]
    public void AMovingPlatformPushesAPlayerItMeetsSideOn()
    {
        RepeatingPlatforms platform = null;
        // Starting at x 4 and moving left, the platform meets the player at x 1 side-on.
        var player = Room(() => platform = Scenes.MovingPlatform(new Vector3(4, 1, 0), PlatfromMoveDirection.Left));
        Host.Run(1f);
        // After a second its left edge has passed x 1, and the player's right edge sits just
        // before that edge: overlapping by at most 0.001, with a gap of at most 0.05. So the
        // player was pushed along, not passed through.
        float platformLeft = platform.GetComponent<BoxCollider2D>().bounds.min.x;
        Assert.True(platformLeft < 1);
        Assert.InRange(platformLeft - player.GetComponent<BoxCollider2D>().bounds.max.x, -0.001f, 0.05f);
        NoScriptErrors();
    }

    [Fact]
    public void PlatformSpawnerSendsItsPlatformsOutAndRefillsThePoolEverySpawnDelay()
    {
        PlatformSpawner spawner = null;
        // The spawner at (6, 0) holds two upward platforms as children, all active at the start,
        // at heights 0 and 2 after rounding.
        Room(() => spawner = Scenes.PlatformSpawner(new Vector3(6, 0, 0), PlatformSpawner.MoveDirection.Up, 2));
        Assert.Contains(spawner.gameObject, Manager.AllEnemies);
        var platforms = spawner.GetComponentsInChildren<RepeatingPlatforms>(true);
        Assert.All(platforms, p => Assert.True(p.gameObject.activeSelf));
        Assert.Equal(new[] { 0f, 2f }, platforms.Select(p => Mathf.Round(p.transform.position.y)));

        // The higher one rises out of the room and out of view, and hides.
        var top = platforms[1];
        // The higher one must hide within five seconds, above y 12, stay hidden for 0.9 s, then
        // show again within 0.2 s at y -1 (one decimal). So it refills 0.9 to 1.1 s after hiding.
        Assert.True(Host.RunUntil(() => !top.gameObject.activeSelf, 5));
        Assert.True(top.transform.position.y > 12);
        Host.Run(0.9f);
        Assert.False(top.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => top.gameObject.activeSelf, 0.2f));
        Assert.Equal(-1, top.transform.position.y, 1);
        NoScriptErrors();
    }

    [Fact]
    public void SmallSpikePlatformStartsAfterItsDelayAndOffScreenTurnsRoundAndHides()
    {
        MoveSmallSpikePlatform platform = null;
        Room(() => platform = Scenes.SmallSpikePlatform(new Vector3(4, 2, 0)));
        // The platform at (4, 2) stays put for 0.4 s, then must pass x 5 within 0.3 s, so its
        // delay lies between 0.4 and 0.7 s.
        Host.Run(0.4f);
        Assert.Equal(4, platform.transform.position.x);
        Assert.True(Host.RunUntil(() => platform.transform.position.x > 5, 0.3f));

        // Moving right, it hides once past x 11; the x where it stopped is kept for the return
        // run.
        Assert.True(Host.RunUntil(() => !platform.gameObject.activeSelf, 2));
        float x = platform.transform.position.x;
        Assert.True(x > 11);
        // Shown again, it comes back the other way.
        platform.gameObject.SetActive(true);
        // Shown again, it waits its delay at the same x, then moves more than 1 back to the left
        // within 0.3 s.
        Host.Run(0.4f);
        Assert.Equal(x, platform.transform.position.x);
        Assert.True(Host.RunUntil(() => platform.transform.position.x < x - 1, 0.3f));
        NoScriptErrors();
    }

    [Fact]
    public void AttackBreaksATileAndTheBreakSpreadsUpTheTilesTouchingIt()
    {
        TileDestroy[] tiles = null;
        // Four tiles start from (2.3, 0.5), a little to the right of the player at x 1.
        Room(() => tiles = Scenes.BreakableTiles(new Vector3(2.3f, 0.5f, 0), 4));
        Host.Run(0.5f);
        // Before the attack, none of the tiles carries a tag.
        Assert.All(tiles, t => Assert.Equal("Untagged", t.tag));

        // One attack must set blow and disable the collider on all four tiles within 0.1 s, not
        // only on the one struck, and play ImpactFx; a second later every tile is hidden.
        Input.SetButton("Fire1", true);
        Host.Run(0.1f);
        Assert.All(tiles, t =>
        {
            Assert.True(t.GetComponent<Animator>().GetBool("blow"));
            Assert.False(t.GetComponent<BoxCollider2D>().enabled);
        });
        Assert.True(Played("ImpactFx") > 0);
        Host.Run(1);
        Assert.All(tiles, t => Assert.False(t.gameObject.activeSelf));
        NoScriptErrors();
    }

    [Fact]
    public void SpinningSawTurnsWithItsChainAboutTheCentreAndSpinsAtItsSpeed()
    {
        OrbitSprite orbit = null;
        // The orbit's centre is at (6, 3) and it is built with 3; its object is listed twice in
        // the manager's enemies and it holds three children.
        var player = Room(() => orbit = Scenes.SpinningSaw(new Vector3(6, 3, 0), 3));
        Assert.Equal(2, Manager.AllEnemies.Count(e => e == orbit.gameObject));
        var saw = orbit.GetComponentInChildren<Rotation>().transform;
        // radius is the saw's starting distance from the centre.
        float radius = Vector3.Distance(saw.position, orbit.transform.position);
        Assert.Equal(3, orbit.transform.childCount);

        // After one second the orbit's angle is 100 degrees, the saw sits at the same radius and
        // above y 4, and its local angle reads 240, which is -120 wrapped into 0 to 360.
        Host.Run(1);
        Assert.Equal(100, orbit.transform.eulerAngles.z, 1);
        Assert.Equal(radius, Vector3.Distance(saw.position, orbit.transform.position), 3);
        Assert.True(saw.position.y > 4);
        Assert.Equal(360 - 120, saw.localEulerAngles.z, 0);
        player.transform.position = new Vector3(6, 0.8f, 0); // under the centre, where the saw comes round
        Assert.True(Host.RunUntil(() => player.hitPoints < 100, 2));
        NoScriptErrors();
    }
}
