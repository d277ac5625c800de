// Flying enemies, the stone pillar and the enemies' projectiles, each in a level scene with the player, the
// managers and the camera (visibility is the main camera's view, which follows the player).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds scene "7" from a pieces callback, loads it, steps one frame, then caches the Player that
/// P, Hurt and the tests read. Tests that need references assign them inside the callback, so those
/// locals are only set once Level returns. Hurt waits for any loss of hit points, and each test
/// then checks the exact amount, such as 80 or 90. Played counts plays, so tests can assert exact
/// counts or before-and-after differences. The frame-rate test calls FreshWorld and then Level
/// again for each of its two runs.
/// </summary>
public class FlyerTests : GameTest
{
    /// <summary>
    /// Null until Level runs, so every test calls Level before touching P or Hurt.
    /// </summary>
    Player player;
    Vector3 P => player.transform.position;

    /// <summary>Loads a level holding the pieces; the room shows its enemies in the first frames.</summary>
    void Level(Action pieces)
    {
        // The pieces are registered under the level name before Load, and the Player is looked up
        // only after the scene is loaded and stepped.
        Scenes.Flyers.Register("7", pieces);
        Load("7");
        Host.Step();
        player = Find<Player>();
    }

    /// <summary>
    /// True once hit points are under 100 within the given seconds; it does not check by how much
    /// they fell.
    /// </summary>
    bool Hurt(float seconds) => Host.RunUntil(() => player.hitPoints < 100, seconds);
    static int Played(string clip) => BetterSoundManager.instance.effectsSource.Played.Count(c => c.name == clip);
    static int State(Component c) => c.GetComponent<Animator>().GetInteger("State");
    static bool Visible(Component c) => c.GetComponent<SpriteRenderer>().isVisible;

    [Fact]
    public void BatsDashAtThePlayerOrDropAndThenFlyFlat()
    {
        FlyingBat bat = null, sleeper = null;
        // The second bat, built with true, is the one expected to drop.
        Level(() => { bat = Scenes.Flyers.Bat(new Vector3(7, 4, 0), false); sleeper = Scenes.Flyers.Bat(new Vector3(-4, 4.5f, 0), true); });
        Transform b = bat.transform, s = sleeper.transform;
        Host.Run(0.35f);
        // After 0.35 s the dropping bat has kept its x within 3 decimals but has fallen below 4.
        Assert.Equal(-4, s.position.x, 3);
        Assert.True(s.position.y < 4);
        Host.Run(0.35f);
        Vector3 dashed = b.position, flying = s.position;
        Host.Run(0.2f);
        Assert.NotEqual(new Vector3(7, 4, 0), dashed);
        // The dashing bat has left its start and then holds still for 0.2 s. Meanwhile the other
        // bat keeps its height and moves more than 1 right, over 5 a second.
        Assert.Equal(dashed, b.position);
        Assert.Equal(flying.y, s.position.y, 3);
        Assert.True(s.position.x > flying.x + 1);
        Assert.True(Hurt(4));
        NoScriptErrors();
    }

    [Fact]
    public void GreenSkullHomesOnThePlayerOnASineWaveOnceSeen()
    {
        GreenSkullFly skull = null;
        Level(() => skull = Scenes.Flyers.GreenSkull(new Vector3(8, 0.8f, 0)));
        var t = skull.transform;
        Host.Run(0.55f);
        // The skull holds its start point for 0.55 s before anything starts it moving.
        Assert.Equal(new Vector3(8, 0.8f, 0), t.position);
        int turns = 0;
        float lastStep = 0;
        for (int i = 0; i < 60; i++)
        {
            float y = t.position.y;
            Host.Step();
            float step = t.position.y - y;
            // A sign change between the vertical steps of consecutive frames counts as a turn.
            // Zero steps leave lastStep as it was, so steps of +0.1, 0, -0.1 still count one turn.
            if (step * lastStep < 0) turns++;
            if (step != 0) lastStep = step;
        }
        // At least four turns in 60 frames, while x has fallen from 8 to below 5.
        Assert.True(turns >= 4);
        Assert.True(t.position.x < 5);
        Assert.True(Hurt(2));
        NoScriptErrors();
    }

    [Fact]
    public void BigSkullFadesInThenSteersPastThePlayer()
    {
        BigSkullHead skull = null;
        Level(() => skull = Scenes.Flyers.BigSkull(new Vector3(8, 5, 0)));
        var material = skull.GetComponent<SpriteRenderer>().material;
        // The alpha starts below 1 and reaches 1 within 0.3 s, and BigSkullFx plays exactly once.
        Assert.True(material.color.a < 1);
        Assert.Equal(new Vector3(8, 5, 0), skull.transform.position);
        Host.Run(0.3f);
        Assert.True(material.color.a >= 1);
        Assert.Equal(1, Played("BigSkullFx"));
        Assert.True(Host.RunUntil(() => skull.transform.position.y < P.y, 3));
        Assert.True(Hurt(3));
        NoScriptErrors();
    }

    [Fact]
    public void BombBirdDropsOneBombNearThePlayerAndLeavesOffScreenOnceSeen()
    {
        BirdBomb bird = null;
        Level(() => bird = Scenes.Flyers.Bird(new Vector3(16, 4, 0)));
        Host.Run(0.5f);
        // At x 16 the bird is active but outside the camera view.
        Assert.True(bird.gameObject.activeSelf && !Visible(bird));
        Assert.True(Host.RunUntil(() => Find<EnemyBomb>() != null, 4));
        var bomb = Find<EnemyBomb>();
        // The bomb appears 0 to 3 units right of the player and switches to State 1 near the floor
        // (y 0 to 0.5). It is inactive 0.45 s later.
        Assert.InRange(bomb.transform.position.x - P.x, 0, 3);
        Assert.True(Host.RunUntil(() => State(bomb) == 1, 2));
        Assert.InRange(bomb.transform.position.y, 0, 0.5f);
        Host.Run(0.45f);
        Assert.False(bomb.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => !bird.gameObject.activeSelf, 5));
        // One BombFx and a player still at 100 show that the ground blast did not reach him.
        Assert.Equal(1, Played("BombFx"));
        Assert.Equal(100, player.hitPoints);
        NoScriptErrors();
    }

    [Fact]
    public void ABombBlowsUpOnThePlayerForTwentyOrHarmlesslyOnHisAttack()
    {
        BirdBomb bird = null;
        // Far out at x 50 the bird stays out of play; the test only uses its Projectile prefab to
        // drop bombs through the pool.
        Level(() => bird = Scenes.Flyers.Bird(new Vector3(50, 4, 0)));
        Host.Run(0.5f);
        // Dropped 2.5 above the player, the bomb lands on him: 100 drops to 80 and the bomb is in
        // State 1.
        PoolManager.instance.ReuseObject(bird.Projectile, P + Vector3.up * 2.5f, Quaternion.identity, 1);
        var bomb = Find<EnemyBomb>();
        Assert.True(Hurt(1));
        Assert.Equal(80, player.hitPoints);
        Assert.Equal(1, State(bomb));
        Host.Run(1.5f);
        // Half a unit past the player's attack trigger, the second bomb meets his held attack. It
        // reaches State 1 while his 80 hit points are unchanged.
        var front = player.transform.Find("AttackTrigger").position + Vector3.right * 0.5f;
        PoolManager.instance.ReuseObject(bird.Projectile, front, Quaternion.identity, 1);
        bomb = Find<EnemyBomb>();
        Input.SetButton("Fire1", true);
        Host.Run(0.1f);
        Assert.Equal(1, State(bomb));
        Assert.Equal(80, player.hitPoints);
        NoScriptErrors();
    }

    [Fact]
    public void ALeftFacingPillarsGreenBallAndAMirroredBigSkullComeAtThePlayer_AndTheSkullShowsAgainWhenReEnabled()
    {
        StonePillar pillar = null;
        BigSkullHead skull = null;
        Level(() =>
        {
            pillar = Scenes.Flyers.Pillar(new Vector3(7, 1.1f, 0), false);
            // The pillar's scale and the skull's -1 x scale are set by hand before the level
            // starts.
            pillar.transform.localScale = Vector3.one;
            skull = Scenes.Flyers.BigSkull(new Vector3(-4, 5, 0));
            skull.transform.localScale = new Vector3(-1, 1, 1);
        });
        EnemyGreenBall ball = null;
        Assert.True(Host.RunUntil(() => (ball = Find<EnemyGreenBall>()) != null, 2));
        Assert.Equal(-1, ball.transform.localScale.x);
        float x = ball.transform.position.x;
        Host.Run(0.3f);
        // Worked: 1.5 to 1.9 units in 0.3 s is about 5 to 6.3 a second, leftward as its -1 scale
        // shows.
        Assert.InRange(ball.transform.position.x, x - 1.9f, x - 1.5f);
        Assert.True(Host.RunUntil(() => skull.transform.position.y < P.y, 3));

        var sprite = skull.GetComponent<SpriteRenderer>();
        // Turning the skull off and on again must restart its fade; after 0.3 s both the sprite
        // alpha and the material alpha are back at full.
        skull.gameObject.SetActive(false);
        skull.gameObject.SetActive(true);
        Host.Run(0.3f);
        Assert.Equal(1, sprite.color.a);
        Assert.True(sprite.material.color.a >= 1);
        NoScriptErrors();
    }

    [Fact]
    public void GhostCrossesOnASineWaveAndLeavesOnceOffScreenFarFromThePlayer()
    {
        SMC_Ghost ghost = null;
        Level(() => ghost = Scenes.Flyers.Ghost(new Vector3(14, 3, 0)));
        var t = ghost.transform;
        Host.Run(0.3f);
        Assert.True(ghost.gameObject.activeSelf && !Visible(ghost));
        // Active while still off-screen, the ghost comes into view within 1 s.
        Assert.True(Host.RunUntil(() => Visible(ghost), 1));
        float low = 3, high = 3;
        // The loop stops when the ghost leaves the view, capped at 400 frames. Every visible frame
        // must move it strictly left.
        for (int i = 0; i < 400 && Visible(ghost); i++)
        {
            float x = t.position.x;
            Host.Step();
            Assert.True(t.position.x < x);
            low = Mathf.Min(low, t.position.y);
            high = Mathf.Max(high, t.position.y);
        }
        // The lowest and highest y the ghost reached give a wave of about 0.45 to 0.55 either side
        // of its start at y 3.
        Assert.InRange(low, 2.45f, 2.6f);
        Assert.InRange(high, 3.4f, 3.55f);
        Assert.True(ghost.gameObject.activeSelf);
        // The ghost is still active right after leaving the view and is put away within 0.5 s.
        // ActiveGameObjectsInRoom then returns it to (14, 3, 0).
        Assert.True(Host.RunUntil(() => !ghost.gameObject.activeSelf, 0.5f));
        Find<RoomBounds>().ActiveGameObjectsInRoom();
        Assert.Equal(new Vector3(14, 3, 0), t.position);
        NoScriptErrors();
    }

    [Fact]
    public void PumpkinHeadLeapsToThePlayersHeightFiresAndFallsOnEachEnable()
    {
        PumpkinEnemyHead head = null;
        var start = new Vector3(7, -1, 0);
        Level(() => head = Scenes.Flyers.PumpkinHead(start));
        // Starting at y -1, the head goes inactive within 4 s and is back at its start point.
        Assert.True(Host.RunUntil(() => !head.gameObject.activeSelf, 4));
        Assert.Equal(start, head.transform.position);
        // The test expects this call to enable the head again. After 1.1 s it is in State 1, 0.5
        // to 1 above the player.
        Find<CheckLevelBounds>().StartingRoom();
        Host.Run(1.1f);
        Assert.Equal(1, State(head));
        Assert.InRange(head.transform.position.y, P.y + 0.5f, P.y + 1);
        Assert.True(Hurt(2));
        Assert.True(Host.RunUntil(() => !head.gameObject.activeSelf, 3));
        Assert.Equal(start, head.transform.position);
        NoScriptErrors();
    }

    [Fact]
    public void BallPumpkinHeadFireballAndBirdMoveAlikeAtThirtyAndAtAHundredAndTwentyFramesASecond_AndTheBirdWaitsOutAPause()
    {
        BirdBomb bird = null;
        // Kept outside After, so the pause checks act on the bird from the second, 120 fps, run.
        Vector3[] After(float frame)
        {
            FreshWorld();
            BallBounce ball = null;
            PumpkinEnemyHead head = null;
            Level(() =>
            {
                ball = Scenes.Flyers.BouncingBall(new Vector3(8, 2, 0), -1);
                head = Scenes.Flyers.PumpkinHead(new Vector3(7, -1, 0));
                bird = Scenes.Flyers.Bird(new Vector3(16, 4, 0));
            });
            // The ball and head positions are taken at 0.9 s; the bird and fireball positions at
            // 1.6 s.
            Host.Run(0.9f, frame);
            Vector3 b = ball.transform.position, h = head.transform.position;
            Host.Run(0.7f, frame);
            NoScriptErrors();
            return new[] { b, h, bird.transform.position, Find<EnemyFireBall>().transform.position };
        }
        var slow = After(1 / 30f);
        var fast = After(1 / 120f);
        // The ball rolls 3 a second, the bird flies 4 and the fireball 6, 0.3 s out of the head at x 7.
        Assert.Equal(8 + 3 * 0.9f, fast[0].x, 0.1f);
        Assert.Equal(16 - 4 * 1.6f, fast[2].x, 0.1f);
        Assert.Equal(7 - 6 * 0.3f, fast[3].x, 0.1f);
        Assert.True(fast[1].y > P.y);
        for (int i = 0; i < fast.Length; i++)
        {
            // Between the two frame rates, x must agree within 0.3 and y within 0.4.
            Assert.Equal(fast[i].x, slow[i].x, 0.3f);
            Assert.Equal(fast[i].y, slow[i].y, 0.4f);
        }

        // Paused, the bird holds its place and drops nothing; resumed, it flies on and drops its bomb.
        PauseManager.instance.PauseTheGame();
        var at = bird.transform.position;
        Host.Run(3);
        Assert.Equal(at, bird.transform.position);
        Assert.Null(Find<EnemyBomb>());
        // The test expects this second call to PauseTheGame to resume play, after which the bomb
        // drops within 2 s.
        PauseManager.instance.PauseTheGame();
        Assert.True(Host.RunUntil(() => Find<EnemyBomb>() != null, 2));
        NoScriptErrors();
    }

    [Fact]
    public void ZombieHeadAppearsThenHomesInOnThePlayer()
    {
        Level(() => { });
        Host.Run(0.5f);
        // The head is created straight from the prefab and toggled off and on, so its enable logic
        // runs once it is in place.
        var head = UnityEngine.Object.Instantiate(Scenes.Flyers.ZombieHead, new Vector3(7, 3, 0), Quaternion.identity);
        head.transform.localScale = Vector3.one;
        head.SetActive(false);
        head.SetActive(true);
        Assert.True(head.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(0, State(head.transform));
        Host.Run(0.35f);
        // The head shows in State 0, then switches to State 1 within 0.35 s.
        Assert.Equal(1, State(head.transform));
        Assert.True(Hurt(3));
        NoScriptErrors();
    }

    [Fact]
    public void StonePillarRegistersAndFiresAGreenBallEveryFireDelayOnceSeen()
    {
        StonePillar pillar = null;
        Level(() => pillar = Scenes.Flyers.Pillar(new Vector3(-5, 1.1f, 0), false));
        // The pillar is listed in AllPowerUpsPlatforms, not among the enemies.
        Assert.Contains(pillar.gameObject, MainGameManager.instance.AllPowerUpsPlatforms);
        Assert.True(Hurt(4));
        Assert.Equal(80, player.hitPoints);
        // Running for 4.5 minus Time.time stops when the clock reads 4.5, however long the earlier
        // wait took; three shots are expected by then.
        Host.Run(4.5f - Time.time);
        Assert.Equal(3, Played("GreenBallFx"));
        NoScriptErrors();
    }

    [Fact]
    public void StonePillarHoldsFireWhileThePlayerIsTenUnitsAwayOrMore()
    {
        StonePillar pillar = null;
        // Worked: with the player near x 1, the pillar at 11.5 is about 10.5 away, so it stays
        // silent even though it is visible.
        Level(() => pillar = Scenes.Flyers.Pillar(new Vector3(11.5f, 1.1f, 0), false));
        Host.Run(3);
        Assert.True(Visible(pillar));
        Assert.Equal(0, Played("GreenBallFx"));
        Input.SetAxis("Horizontal", 1);
        Assert.True(Host.RunUntil(() => Played("GreenBallFx") == 1, 1));
        // Walking right brings the player under 10 units away, and one shot follows within 1 s.
        Assert.True(Vector3.Distance(P, pillar.transform.position) < 10);
        NoScriptErrors();
    }

    [Fact]
    public void SawRunsAlongTheFloorAndOverAWallHurtsThePlayerAndStopsAfterFiveSeconds()
    {
        // The pillar built with true here produces the saw. The wall at x 3.5 stands in the saw's
        // path.
        Level(() => { Scenes.Flyers.Pillar(new Vector3(-4, 1.1f, 0), true); Scenes.Ground("Wall", new Vector3(3.5f, 1, 0), 1, 2); });
        Assert.True(Host.RunUntil(() => Find<EnemySaw>() != null, 1));
        var saw = Find<EnemySaw>().transform;
        float shown = Time.time;
        Host.Run(0.5f);
        Assert.InRange(saw.position.y, 0, 0.15f);
        Assert.True(Hurt(2));
        Assert.Equal(80, player.hitPoints);
        Assert.True(Host.RunUntil(() => saw.position.y > 2, 2));
        Assert.True(Host.RunUntil(() => saw.position.x > 4 && saw.position.y < 0.2f, 2));
        // Stepping to 5.1 s after the saw appeared, it is still active; it is gone by 5.3 s.
        Host.Run(shown + 5.1f - Time.time);
        Assert.True(saw.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(saw.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void LavaBallArcsSpinningHurtsThePlayerAndLeavesHalfASecondOffScreen()
    {
        Level(() => Scenes.Flyers.LavaBalls(new Vector3(-3.5f, 0, 0)));
        Assert.True(Host.RunUntil(() => Find<LavaBall>() != null, 1));
        var ball = Find<LavaBall>().transform;
        bool falling = false;
        // The loop runs while the ball is visible, capped at 200 frames. Every frame must move it
        // right and change its rotation.
        for (int i = 0; i < 200 && Visible(ball); i++)
        {
            Vector3 was = ball.position;
            float angle = ball.eulerAngles.z;
            Host.Step();
            Assert.True(ball.position.x > was.x);
            if (ball.position.y < was.y) falling = true;
            else Assert.False(falling);
            Assert.NotEqual(angle, ball.eulerAngles.z);
        }
        Assert.True(falling);
        Assert.Equal(80, player.hitPoints);
        // The ball is put away between 0.4 and 0.6 s after leaving the view.
        Host.Run(0.4f);
        Assert.True(ball.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(ball.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void BossLavaBallFallsSpinningHurtsThePlayerAndLeavesHalfASecondOffScreen()
    {
        Level(() => { });
        Host.Run(0.5f);
        var prefab = Scenes.Flyers.BossLavaBall;
        // The pool is created before ReuseObject so this prefab has instances to hand out.
        PoolManager.instance.CreatePool(prefab, 5);
        // Counting before the spawn lets the +1 check pick out this ball's LavaFx.
        int sounds = Played("LavaFx");
        PoolManager.instance.ReuseObject(prefab, new Vector3(P.x, 6, 0), Quaternion.identity, 1);
        var ball = Find<BossLavaBall>().transform;
        float x = ball.position.x;
        Assert.Equal(sounds + 1, Played("LavaFx"));
        Assert.True(Hurt(2));
        Assert.Equal(80, player.hitPoints);
        // An x unchanged to 3 decimals means a straight fall, and a nonzero z angle means it is
        // spinning.
        Assert.Equal(x, ball.position.x, 3);
        Assert.NotEqual(0, ball.eulerAngles.z);
        Assert.True(Host.RunUntil(() => !Visible(ball), 2));
        Host.Run(0.4f);
        Assert.True(ball.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(ball.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void BouncingBallHurtsThePlayerForTenOrFlickersAfterThreeSecondsAndVanishes()
    {
        BallBounce ball = null, away = null;
        // The first ball starts at 5 and moves right, toward the player's side of the level; the
        // second starts at 8 and moves left.
        Level(() => { ball = Scenes.Flyers.BouncingBall(new Vector3(5, 2, 0), 1); away = Scenes.Flyers.BouncingBall(new Vector3(8, 2, 0), -1); });
        Assert.True(Host.RunUntil(() => ball.GetComponent<Controller2D>().collisions.below, 1));
        Assert.True(Host.RunUntil(() => ball.transform.position.y > 3, 1));
        Assert.True(Hurt(2));
        // Worked: 100 - 10 = 90. The ball that hit is in State 1 and is gone 0.45 s later.
        Assert.Equal(90, player.hitPoints);
        Assert.Equal(1, State(ball));
        Host.Run(0.45f);
        Assert.False(ball.gameObject.activeSelf);
        var material = away.GetComponent<SpriteRenderer>().material;
        // The ball that never hits the player reaches the green level 165/255, no earlier than 3
        // s, and then disappears within 1 s.
        Assert.True(Host.RunUntil(() => material.color.g == 165 / 255f, 2));
        Assert.True(Time.time >= 3);
        Assert.True(Host.RunUntil(() => !away.gameObject.activeSelf, 1));
        NoScriptErrors();
    }

    [Fact]
    public void FlameShowsForTwoSecondsThenFadesBackIntoItsPool()
    {
        Level(() => { });
        var prefab = Scenes.Flyers.Flame;
        PoolManager.instance.CreatePool(prefab, 7);
        // Placed at (4, 0.5) with scale (-3, 3).
        PoolManager.instance.ReuseObjectWithScale(prefab, new Vector2(4, 0.5f), Quaternion.identity, new Vector2(-3, 3));
        var flame = Find<EnemyFireFloor>().GetComponent<SpriteRenderer>();
        Host.Run(1.95f);
        // At 1.95 s the flame is fully opaque, at 2.1 s it is partly faded, and it is back in the
        // pool by 2.5 s.
        Assert.Equal(1, flame.color.a);
        Host.Run(0.15f);
        Assert.InRange(flame.color.a, 0.01f, 0.99f);
        Assert.True(Host.RunUntil(() => !flame.gameObject.activeSelf, 0.4f));
        NoScriptErrors();
    }
}
