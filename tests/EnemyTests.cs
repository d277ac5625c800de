// The ground enemies in a level room with the player (who starts at x 1 and lands on the floor, top y 0):
// each does what its code says and dies to the player's sword.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds a scene from a placement callback, loads it, then steps frames through Host with
/// simulated input. Each test asserts on enemy transforms, Animator "State" values, enemy health,
/// played sound clips and the player's hit points. The helpers hold no per-test state: Level hands
/// back whatever the callback placed, Gap and State read positions and animator values, and Swing
/// presses and releases Fire1 over two frames. Each test ends with a call to NoScriptErrors. The
/// frame-rate test calls FreshWorld before each of its two runs so both start from the same world.
/// </summary>
public class EnemyTests : GameTest
{
    /// <summary>Loads the enemy level with what <paramref name="place"/> puts in it; the first frame has run.</summary>
    static T Level<T>(Func<Transform, T> place)
    {
        T placed = default;
        // The callback writes into the captured local placed while Load builds the scene, so the
        // method relies on RegisterScene invoking it during Load. Reading placed before Load would
        // give default(T).
        Host.RegisterScene("Enemies", () => Scenes.EnemyLevel("Enemies", g => placed = place(g)));
        Load("Enemies");
        return placed;
    }

    static Player Player => Find<Player>();
    /// <summary>
    /// Positive when the enemy is right of the player. For example, an enemy at 4 and the player at
    /// 1 give 3, and the tests wait for this to fall below 1.9 before swinging.
    /// </summary>
    static float Gap(GameObject enemy) => enemy.transform.position.x - Player.transform.position.x;
    /// <summary>
    /// Reads the Animator's integer parameter "State"; the tests compare it with 0, 1 or 2
    /// depending on the enemy.
    /// </summary>
    static int State(GameObject go) => go.GetComponent<Animator>().GetInteger("State");

    /// <summary>Presses Fire1 and runs until the sword, out from that frame, has met what it reaches.</summary>
    static void Swing()
    {
        // The button is down for exactly one step and up before the next, so later steps see it
        // released.
        Input.SetButton("Fire1", true);
        Host.Step();
        Input.SetButton("Fire1", false);
        Host.Step();
    }

    /// <summary>
    /// Looks through every clip the effects source has recorded, so it stays true once a clip has
    /// played anywhere earlier in the test.
    /// </summary>
    static bool Played(string clip) => BetterSoundManager.instance.effectsSource.Played.Any(c => c.name == clip);

    [Fact]
    public void AnEnemyWaitsForItsRoomHurtsByTouchTakesOneHitAtATimeAndDiesBackToItsStart()
    {
        // The second slime is placed near the room's right edge with the extra -1 argument; the
        // asserts below expect its localScale.x to flip to 1 there.
        var (slime, runner) = Level(g => (g.Place(Scenes.GreenSkullSlime, 4, 0.3f), g.Place(Scenes.GreenSkullSlime, 58, 0.3f, -1)));
        var health = slime.GetComponent<EnemyHealthManager>();
        // Before the first step the slime is already listed in AllEnemies but inactive; the step
        // below activates both slimes.
        Assert.False(slime.activeSelf);
        Assert.Contains(slime, MainGameManager.instance.AllEnemies);
        Host.Step();
        Assert.True(slime.activeSelf && runner.activeSelf);
        // The slime running right leaves the room at x 60 though the ground goes on: the bounds turn it.
        Assert.True(Host.RunUntil(() => runner.transform.localScale.x == 1, 3));
        Assert.InRange(runner.transform.position.x, 60, 61);

        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 3));
        Host.Run(0.5f);
        Assert.True(Host.RunUntil(() => Gap(slime) < 1.9f, 3));
        // The sword's 20 takes the slime's 15 and kills it; the kill slows time for a moment.
        Swing();
        // Health 15 minus the sword's 20 leaves -5, which shows the whole hit is applied even past
        // zero.
        Assert.Equal(-5, health.CurrentenemyHealth);
        Assert.Equal(1, slime.GetComponent<SpriteRenderer>().material.GetFloat("_FlashAmount"));
        Assert.True(Played("EnemyHurtFx"));
        Assert.True(health.WasKilled);
        Assert.Equal(0.4f, Time.timeScale);
        // A second hit in the same frame falls in the hurt cool-down and does not count.
        slime.SendMessage("Damage", 20f);
        Assert.Equal(-5, health.CurrentenemyHealth);
        // Within 0.3 s of stepped time the time scale is back to 1 and the death particles' object
        // is active.
        Host.Run(0.3f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(slime.GetComponentInChildren<ParticleSystem>().gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => !slime.activeSelf, 2));
        Assert.True(Played("EnemyDeadFx"));
        // Once deactivated, the slime is back at its placement point (4, 0.3, 0), ready to be
        // shown again.
        Assert.Equal(new Vector3(4, 0.3f, 0), slime.transform.position);

        // One put away at once as it is killed still ends its slow-down.
        runner.SendMessage("Damage", 20f);
        runner.SetActive(false);
        // Checked before any step, so this is the value the kill itself set, even though the
        // object is already inactive.
        Assert.Equal(0.4f, Time.timeScale);
        Host.Run(0.3f);
        Assert.Equal(1, Time.timeScale);
        NoScriptErrors();
    }

    [Fact]
    public void ASpawnerSendsItsZombiesOutOneByOneWhileThePlayerStandsInItAndBringsAKilledOneBack()
    {
        // Two zombies, spawner at (5, 0.8, 0), room size 24 by 12, and spawnDelay set to 1 through
        // the configure callback.
        var spawner = Level(g => g.Spawner(Scenes.Zombie, 2, new Vector3(5, 0.8f, 0), new Vector2(24, 12), s => s.spawnDelay = 1));
        // Passing true includes the still-inactive children, so both zombies are found before
        // either is sent out.
        var zombies = spawner.GetComponentsInChildren<EnemyHealthManager>(true);
        Assert.Equal(2, zombies.Length);
        Assert.False(spawner.gameObject.activeSelf);
        // Only the spawner is registered as an enemy; its zombies are not listed separately.
        Assert.Equal(new[] { spawner.gameObject }, MainGameManager.instance.AllEnemies);

        Assert.True(Host.RunUntil(() => zombies[0].gameObject.activeSelf, 0.1f));
        Assert.False(zombies[1].gameObject.activeSelf);
        // The zombie comes out at z 1, one unit in front of the spawner's z 0.
        Assert.Equal(new Vector3(5, 0.8f, 1), zombies[0].transform.position);
        // The second zombie appears within 1.1 s, which agrees with spawnDelay 1.
        Assert.True(Host.RunUntil(() => zombies[1].gameObject.activeSelf, 1.1f));

        Assert.True(Host.RunUntil(() => Gap(zombies[0].gameObject) < 1.9f, 3));
        Swing();
        // Two swings are needed here, and the 0.3 s gap keeps the second one out of the hurt
        // cool-down that the first test shows.
        Host.Run(0.3f);
        Swing();
        Assert.True(zombies[0].WasKilled);
        float killed = Time.time;
        Assert.True(Host.RunUntil(() => !zombies[0].gameObject.activeSelf, 2));
        Assert.True(Host.RunUntil(() => zombies[0].gameObject.activeSelf, 6));
        // The killed zombie is sent out again 3 to 5 s after the kill.
        Assert.InRange(Time.time - killed, 3, 5);
        NoScriptErrors();
    }

    [Fact]
    public void AZombieRisesThenWalksAtThePlayerAndSinksAtAWallOrALedge()
    {
        // The walker is at 6 near the player, atWall is at -4 near the left wall, and atLedge is
        // at 10.5 on raised ground at y 3.8.
        var (walker, atWall, atLedge) = Level(g => (g.Place(Scenes.Zombie, 6, 0.8f), g.Place(Scenes.Zombie, -4, 0.8f), g.Place(Scenes.Zombie, 10.5f, 3.8f)));
        Host.Step();
        // After one step the walker is in State 1 and holds x 6 for 0.4 s. By 0.6 s it is in State
        // 0 and has moved left, toward the player.
        Assert.Equal(1, State(walker));
        Host.Run(0.4f);
        Assert.Equal(6, walker.transform.position.x);
        Host.Run(0.2f);
        Assert.Equal(0, State(walker));
        Assert.True(walker.transform.position.x < 6);
        foreach (var zombie in new[] { atWall, atLedge })
        {
            Assert.True(Host.RunUntil(() => State(zombie) == 2, 2));
            // Each of these two zombies stops short of its obstacle: right of -5.2 at the wall,
            // right of 8.3 at the ledge.
            Assert.True(zombie.transform.position.x > (zombie == atWall ? -5.2f : 8.3f));
        }
        // An unchanged y shows that the ledge zombie did not walk off the edge.
        Assert.Equal(3.8f, atLedge.transform.position.y, 0.01f);
        // Both zombies that reached State 2 then go inactive within 1 s.
        Assert.True(Host.RunUntil(() => !atWall.activeSelf && !atLedge.activeSelf, 1));
        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 3));
        NoScriptErrors();
    }

    [Fact]
    public void WalkersAndHoppersCoverTheSameGroundAtThirtyAndAtAHundredAndTwentyFramesASecond()
    {
        Vector3[] After(float frame)
        {
            // Resets everything so the 30 fps and 120 fps runs start from identical scenes.
            FreshWorld();
            var placed = Level(g => new[]
            {
                g.Place(Scenes.GreenSkullSlime, -3, 0.3f), g.Place(Scenes.Zombie, 6, 0.8f),
                g.Place(Scenes.HunchBack, 7, 0.6f), g.Place(Scenes.SpikeKnight, 11, 3.8f),
            });
            // Runs 1.2 s with every frame the given length.
            Host.Run(1.2f, frame);
            return placed.Select(p => p.transform.position).ToArray();
        }
        var slow = After(1 / 30f);
        var fast = After(1 / 120f);
        // The slime and the knight walk 1.5 a second, the zombie 2 once risen; the hunchback is in the air.
        Assert.Equal(-3 - 1.5f * 1.2f, fast[0].x, 0.1f);
        Assert.Equal(11 - 1.5f * 1.2f, fast[3].x, 0.1f);
        // The zombie has left x 6 by more than 1, and the hunchback has risen from 0.6 to above
        // 1.5.
        Assert.True(fast[1].x < 5 && fast[2].y > 1.5f);
        for (int i = 0; i < fast.Length; i++)
        {
            // Each coordinate must agree within 0.4 between the two frame rates.
            Assert.Equal(fast[i].x, slow[i].x, 0.4f);
            Assert.Equal(fast[i].y, slow[i].y, 0.4f);
        }
        NoScriptErrors();
    }

    [Fact]
    public void ASkullArcherLobsArrowsThatBreakOnTheSwordHurtThePlayerOrLeaveOffScreen()
    {
        Level(g => g.Place(Scenes.SkullArcher, 8.5f, 0.8f));
        Arrow arrow = null;
        // The assignment inside the condition keeps the first arrow found, so later checks follow
        // that object.
        Assert.True(Host.RunUntil(() => (arrow = Find<Arrow>()) != null, 2));
        // The arrow is aimed where the player stands; he steps back, turns and meets it with the sword.
        Input.SetAxis("Horizontal", -1);
        Host.Run(0.2f);
        Input.SetAxis("Horizontal", 1);
        Host.Step();
        Input.SetAxis("Horizontal", 0);
        float top = 0;
        // Keeps the highest y the arrow reaches while waiting for it to come within x 2. The top >
        // 6 check afterwards confirms a high lob.
        Assert.True(Host.RunUntil(() => (top = Math.Max(top, arrow.transform.position.y)) > 0 && arrow.transform.position.x < 2, 2));
        Assert.True(top > 6);
        Swing();
        Assert.True(Host.RunUntil(() => !arrow.gameObject.activeSelf, 0.5f));
        Assert.True(Played("ArrowImpactFx"));
        // Still 100 hit points, so the arrow broke on the sword without touching him.
        Assert.Equal(100, Player.hitPoints);

        // The next arrow finds him; the one after falls where he stood as he runs off, and leaves unseen.
        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 3));
        // The arrow that hurt him is still present just after the hit and is gone within 0.4 s.
        arrow = Find<Arrow>();
        Assert.True(Host.RunUntil(() => !arrow.gameObject.activeSelf, 0.4f));
        Assert.True(Host.RunUntil(() => (arrow = Find<Arrow>()) != null, 3));
        // He starts running left one step after the third arrow appears. That arrow then drops
        // below y -5 before it is put away, and his 80 hit points are unchanged.
        Host.Step();
        Input.SetAxis("Horizontal", -1);
        Assert.True(Host.RunUntil(() => !arrow.gameObject.activeSelf, 3));
        Assert.True(arrow.transform.position.y < -5);
        Assert.Equal(80, Player.hitPoints);
        NoScriptErrors();
    }

    [Fact]
    public void ASpikeKnightCarriesItsAxeTurnsAtALedgeAndKeepsOffThePlayerUntilHeTurnsAway()
    {
        // The knight is at 6. The patrol is at 10 on raised ground at y 3.8. The knight called
        // behind is at 2, just right of the player, placed with -1.
        var (knight, patrol, behind) = Level(g => (g.Place(Scenes.SpikeKnight, 6, 0.8f), g.Place(Scenes.SpikeKnight, 10, 3.8f), g.Place(Scenes.SpikeKnight, 2, 0.8f, -1)));
        Host.Step();
        Host.Step();
        // Two steps pass before the axe exists; it is looked up by its clone name and must sit
        // within 0.05 of the knight's x.
        var axe = GameObject.Find("KnightAxe(Clone)");
        Assert.Equal(knight.transform.position.x, axe.transform.position.x, 0.05f);
        // The sight ray looks ahead: a knight walking away from the player close behind it does not turn.
        Assert.True(Host.RunUntil(() => Player.transform.position.y < 0.9f, 1));
        Assert.True(behind.transform.position.x - Player.transform.position.x < 2);
        Host.Run(0.2f);
        Assert.Equal(-1, behind.transform.localScale.x);

        // The patrol turns to -1 while still right of 8.3 and keeps y 3.8, so it turns at the
        // ledge instead of falling.
        Assert.True(Host.RunUntil(() => patrol.transform.localScale.x == -1, 2));
        Assert.True(patrol.transform.position.x > 8.3f);
        Assert.Equal(3.8f, patrol.transform.position.y, 0.01f);

        // In sight of a player facing him (2 to 7 ahead), the knight backs off as fast as he comes on.
        Assert.True(Host.RunUntil(() => knight.transform.position.x > 8.3f, 3));
        Host.Run(1);
        // Held between 8.3 and 8.5 for a whole second while the player faces it, and the player is
        // unhurt.
        Assert.InRange(knight.transform.position.x, 8.3f, 8.5f);
        Assert.Equal(100, Player.hitPoints);
        // A single step of left input turns the player away. After that the knight closes in and
        // hurts him within 5 s.
        Input.SetAxis("Horizontal", -1);
        Host.Step();
        Input.SetAxis("Horizontal", 0);
        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 5));
        NoScriptErrors();
    }

    [Fact]
    public void AHunchBackSeenForHalfASecondHopsAtThePlayerOnEachLanding()
    {
        var hunchBack = Level(g => g.Place(Scenes.HunchBack, 7, 0.6f));
        // After 0.45 s the hunchback has not moved from its start, and it is off the ground within
        // the next 0.5 s.
        Host.Run(0.45f);
        Assert.Equal(new Vector3(7, 0.6f, 0), hunchBack.transform.position);
        Assert.True(Host.RunUntil(() => hunchBack.transform.position.y > 2, 0.5f));
        Assert.Equal(2, hunchBack.transform.localScale.x);
        // It lands back at y 0.61 or below, to the left of 7. The next hop starts from that
        // landing point and ends further left.
        Assert.True(Host.RunUntil(() => hunchBack.transform.position.y < 0.61f, 2));
        float landed = hunchBack.transform.position.x;
        Assert.True(landed < 7);
        Assert.True(Host.RunUntil(() => hunchBack.transform.position.y > 2, 1));
        Assert.True(hunchBack.transform.position.x < landed);
        NoScriptErrors();
    }

    [Fact]
    public void SlimesShadowsAndBibBobsTurnAtWallsAndLedgesAndABibBobChargesThePlayerItSees()
    {
        var placed = Level(g => new[]
        {
            g.Place(Scenes.GreenSkullSlime, 10, 3.3f), g.Place(Scenes.GreenSkullSlime, -5, 0.3f),
            g.Place(Scenes.LittleShadow, -8, 0.5f), g.Place(Scenes.BibBob, 8, 0.4f), g.Place(Scenes.BibBob, 3, 0.4f, -1),
        });
        // The five placements are unpacked in the order they were built above.
        var (onLedge, atWall, shadow, bibBob, lookingAway) = (placed[0], placed[1], placed[2], placed[3], placed[4]);
        Assert.True(Host.RunUntil(() => State(bibBob) == 1, 1));
        float x = bibBob.transform.position.x, away = lookingAway.transform.position.x;
        Host.Run(0.25f);
        // Worked: 1.25 units in 0.25 s is a charge of 5 a second toward the player.
        Assert.Equal(x - 1.25f, bibBob.transform.position.x, 0.01f);
        // Looking away, the BibBob stays in State 0 and drifts right at 1 a second: 0.25 units in
        // 0.25 s.
        Assert.Equal(away + 0.25f, lookingAway.transform.position.x, 0.01f);
        Assert.Equal(0, State(lookingAway));
        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 1));

        // The ledge slime turns right of 8.3 and keeps its y of 3.3. The wall slime turns right of
        // -5.2.
        Assert.True(Host.RunUntil(() => onLedge.transform.localScale.x == -1 && atWall.transform.localScale.x == -1, 2));
        Assert.True(onLedge.transform.position.x > 8.3f && atWall.transform.position.x > -5.2f);
        Assert.Equal(3.3f, onLedge.transform.position.y, 0.01f);
        Host.Run(1);
        // One more second takes the wall slime past -4.5, so it has walked back right after
        // turning.
        Assert.True(atWall.transform.position.x > -4.5f);

        Assert.True(Host.RunUntil(() => shadow.transform.localScale.x == -1, 3));
        // The shadow starts at -8 and turns before getting right of -6.5.
        Assert.True(shadow.transform.position.x < -6.5f);
        NoScriptErrors();
    }

    /// <summary>
    /// Picks an active bone by its facing scale: -1 for the tosser's bones and 1 for the thrower's
    /// bones.
    /// </summary>
    static EnemyBone Bone(float facing) => UnityEngine.Object.FindObjectsOfType<EnemyBone>().FirstOrDefault(b => b.transform.localScale.x == facing);

    [Fact]
    public void BoneThrowersInRangeThrowBonesThatArcForwardHurtThePlayerOrFallOffScreen()
    {
        // The tosser at -3.8 faces -1 and is close to the player; the thrower at 7 faces the
        // default way.
        var (_, thrower) = Level(g => (g.Place(Scenes.BoneTosser, -3.8f, 0.8f, -1), g.Place(Scenes.BoneThrower, 7, 0.8f)));
        EnemyBone tossed = null, thrown = null;
        Assert.True(Host.RunUntil(() => (tossed = Bone(-1)) != null, 0.2f));
        Assert.True(Host.RunUntil(() => (thrown = Bone(1)) != null, 0.5f));
        float thrownAt = Time.time, from = thrower.transform.position.x;
        Assert.Equal(1, State(thrower));
        Host.Run(0.3f);
        // While in State 1 the thrower stays at its x for 0.3 s.
        Assert.Equal(from, thrower.transform.position.x);

        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 1));
        // The tossed bone hits the player while between x 0 and 1.5, plays its impact sound and
        // goes inactive within 0.4 s.
        Assert.InRange(tossed.transform.position.x, 0, 1.5f);
        Assert.True(Played("BoneImpactFx"));
        Assert.True(Host.RunUntil(() => !tossed.gameObject.activeSelf, 0.4f));

        // The thrower's bone has travelled more than 2 units left of the thrower, and it falls
        // below y -5 before it is put away.
        Assert.True(thrown.transform.position.x < from - 2);
        Assert.True(Host.RunUntil(() => !thrown.gameObject.activeSelf, 2));
        Assert.True(thrown.transform.position.y < -5);
        Assert.True(Host.RunUntil(() => Bone(1) != null, 3));
        // The next throw comes 2.5 to 2.7 s after the first.
        Assert.InRange(Time.time - thrownAt, 2.5f, 2.7f);
        NoScriptErrors();
    }

    [Fact]
    public void AWallCrawlerCrawlsRoundARockAndItsBodyDyingTakesItDown()
    {
        var crawler = Level(g =>
        {
            // A small rock is added next to the crawler's start point, and the crawler is placed
            // on top of it.
            Scenes.Ground("Rock", new Vector3(2.9f, 1.85f, 0), 1, 0.5f);
            return g.Place(Scenes.WallCrawler, 3.2f, 2.4f);
        });
        var body = crawler.GetComponentInChildren<EnemyHealthManager>(true);
        var sides = new HashSet<float>();
        // HashSet.Add runs on every check and rejects repeats, so the wait ends once four distinct
        // rounded z angles, one per side, have been seen.
        Assert.True(Host.RunUntil(() => sides.Add(Mathf.Round(crawler.transform.eulerAngles.z)) && sides.Count == 4, 3));
        // Through the whole circuit the crawler stays near the rock, inside x 2 to 3.8 and y 1.2
        // to 2.5.
        Assert.InRange(crawler.transform.position.x, 2, 3.8f);
        Assert.InRange(crawler.transform.position.y, 1.2f, 2.5f);

        // Swinging only at z 90 fixes which side of the rock the crawler is on when it is struck.
        Assert.True(Host.RunUntil(() => Mathf.Round(crawler.transform.eulerAngles.z) == 90, 3));
        Swing();
        Assert.True(Host.RunUntil(() => body.WasKilled, 0.25f));
        // Killing the child body deactivates both the whole crawler and the body.
        Assert.True(Host.RunUntil(() => !crawler.activeSelf, 2));
        Assert.False(body.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void AFishManLeapsThroughTheFloorShootsFireballsAndDropsOutAfterSixSeconds()
    {
        // One fish man, spawned at y -1.6 below the floor at x 6.
        var spawner = Level(g => g.Spawner(Scenes.FishMan, 1, new Vector3(6, -1.6f, 0), new Vector2(24, 12)));
        var fish = spawner.GetComponentInChildren<FishMan>(true).gameObject;
        Assert.True(Host.RunUntil(() => fish.activeSelf, 0.2f));
        float came = Time.time, top = 0;
        Assert.Equal(-1.6f, fish.transform.position.y, 0.2f);
        // Records the highest y until the fish man has risen above 0 and is standing on ground.
        // The following checks expect a leap above 3 and a landing at the floor height of 0.8.
        Assert.True(Host.RunUntil(() => (top = Math.Max(top, fish.transform.position.y)) > 0 && fish.GetComponent<Controller2D>().collisions.below, 2));
        Assert.True(top > 3);
        Assert.Equal(0.8f, fish.transform.position.y, 0.01f);

        EnemyFireBall ball = null;
        Assert.True(Host.RunUntil(() => (ball = Find<EnemyFireBall>()) != null, 0.5f));
        // The fireball is swung at once it is within 1.9. Its removal within 0.4 s, with the
        // player still at 100, shows the sword broke it.
        Assert.True(Host.RunUntil(() => Gap(ball.gameObject) < 1.9f, 1));
        Swing();
        Assert.True(Host.RunUntil(() => !ball.gameObject.activeSelf, 0.4f));
        Assert.Equal(100, Player.hitPoints);
        // The next fireball hits the player, and the fish man stays more than 1.5 to his right.
        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 3));
        Assert.True(Gap(fish) > 1.5f);

        Assert.True(Host.RunUntil(() => !fish.activeSelf, 7));
        // The fish man drops out 6 to 8 s after appearing, and the spawner sends it out again
        // within 3 s.
        Assert.InRange(Time.time - came, 6, 8);
        Assert.True(Host.RunUntil(() => fish.activeSelf, 3));
        NoScriptErrors();
    }

    [Fact]
    public void AFishManLeftOfThePlayerShootsItsFireballAtHim()
    {
        // The spawn point at x -3 puts the fish man to the left of the player.
        var spawner = Level(g => g.Spawner(Scenes.FishMan, 1, new Vector3(-3, -1.6f, 0), new Vector2(24, 12)));
        EnemyFireBall ball = null;
        Assert.True(Host.RunUntil(() => (ball = Find<EnemyFireBall>()) != null, 2));
        float x = ball.transform.position.x;
        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 1));
        // The fireball's x grew, so it flew right, and the fish man is still more than 1 to the
        // player's left.
        Assert.True(ball.transform.position.x > x);
        Assert.True(Gap(spawner.GetComponentInChildren<FishMan>().gameObject) < -1);
        NoScriptErrors();
    }
}
