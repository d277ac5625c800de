// The pumpkin knight, the hand boss and the ghost boss in their level rooms, and boss rush from the menu.
using System.Collections.Generic;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Boss2Tests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance per test, so the Bosses2 scenes are registered before each test
    /// runs.
    /// </summary>
    public Boss2Tests() => Scenes.Bosses2.Register();

    /// <summary>
    /// Looked up on every use, so after a scene load it finds the player of the new scene.
    /// </summary>
    static Player Player => Find<Player>();
    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, so this reaches bosses and
    /// orbs that start hidden. Single throws unless exactly one exists.
    /// </summary>
    static T Hidden<T>() where T : Component => Resources.FindObjectsOfTypeAll<T>().Single();
    /// <summary>
    /// True if any clip with that name appears in the effects source's Played list, including one
    /// played earlier in the test.
    /// </summary>
    static bool Played(string clip) => BetterSoundManager.instance.effectsSource.Played.Any(c => c.name == clip);
    /// <summary>
    /// The integer the bosses' Animators keep under "State", used here to tell which action is
    /// under way.
    /// </summary>
    static int State(Component c) => c.GetComponent<Animator>().GetInteger("State");
    /// <summary>
    /// A life bar's fill is read as the x scale of the tagged object, where 1 is full. Callers that
    /// may run before the bar exists check for the tag first.
    /// </summary>
    static float Bar(string tag) => GameObject.FindGameObjectWithTag(tag).transform.localScale.x;
    /// <summary>
    /// The axis stays at this value until set again, so a test ends a walk with Hold(0).
    /// </summary>
    static void Hold(float axis) => Input.SetAxis("Horizontal", axis);

    /// <summary>Hits as the player's attack does, far enough apart for each to land.</summary>
    static void Hit(Component target, int times)
    {
        // SendMessage calls Damage with 20 on each script of the target's object that has it. The
        // 0.1 s run after each call separates one hit from the next.
        for (int i = 0; i < times; i++) { target.SendMessage("Damage", 20f); Host.Run(0.1f); }
    }

    static bool Shakes()
    {
        // The camera's position at rest, taken before running, so this must be called right after
        // the impact it checks for.
        var rest = Camera.main.transform.position;
        return Host.RunUntil(() => Camera.main.transform.position != rest, 0.1f);
    }

    [Fact]
    public void PumpkinKnightShowsWithItsRoom_UsesEachOfItsFourAttacks_AndItsDeathShowsTheOrb()
    {
        Load("PumpkinRoom");
        var knight = Hidden<PumpkinKnight>();
        var orb = Hidden<LevelFinishOrb>();
        var trail = knight.GetComponent<SpriteTrail>();
        // The knight starts inactive, and the room must show it within 0.2 s.
        Assert.True(Host.RunUntil(() => knight.gameObject.activeSelf, 0.2f));
        Assert.False(orb.gameObject.activeSelf);
        Assert.True(Player.DisablePlayerMovement && SavedGameData.instance.bossIsActive);
        // At 2.6 s into the intro the laugh has played and the bar is full. The player is freed
        // within another 0.5 s.
        Host.Run(2.6f);
        Assert.True(Played("LaughFx"));
        Assert.True(Bar("BossLifeBarFill") >= 1);
        Host.Run(0.5f);
        Assert.False(Player.DisablePlayerMovement);

        // The leap: up over the player, down again; the landing shakes the screen and the shock wave takes 10.
        Assert.True(Host.RunUntil(() => knight.transform.position.y > 6, 3));
        Assert.True(Host.RunUntil(() => knight._shockWave.gameObject.activeSelf, 2));
        Assert.True(Played("SmashFx") && Shakes());
        Host.Run(0.3f);
        // The shock wave's 10 off the player's 100 gives 90. Any other hit before this would break
        // the count.
        Assert.Equal(90, Player.hitPoints);
        Assert.False(knight._shockWave.gameObject.activeSelf);
        // From here the player can't be hurt, so the later attacks neither kill it nor change its
        // hit points.
        Player.GodMode = true;

        // The sword swing: a dash at the player with the trail on.
        Assert.True(Host.RunUntil(() => trail.TrailEnabled, 6));
        // State 5 marks the swing itself. The x taken next is where the dash starts.
        Assert.True(Host.RunUntil(() => State(knight) == 5, 1));
        float x = knight.transform.position.x;
        Host.Run(0.2f);
        Assert.True(Played("SlashFx") && knight.transform.position.x < x - 0.5f);

        // The wall run: away to the wall, where the head flies off at the player and the horse charges past,
        // leaving flames; the head is called back.
        var head = Hidden<PumpkinHead>();
        var horse = Hidden<FlameHorse>();
        Assert.True(Host.RunUntil(() => head.gameObject.activeSelf, 10));
        // Being at a wall is checked as |x| beyond 8.
        Assert.True(Mathf.Abs(knight.transform.position.x) > 8);
        // Distance at the moment the head appears. One second later it must be more than 2
        // shorter, so the head has moved toward the player.
        float gap = Vector3.Distance(head.transform.position, Player.transform.position);
        Assert.True(Host.RunUntil(() => horse.gameObject.activeSelf, 0.5f));
        Host.Run(1);
        Assert.True(Vector3.Distance(head.transform.position, Player.transform.position) < gap - 2);
        Assert.True(Host.RunUntil(() => Find<EnemyFireFloor>() != null, 1));
        float horseX = 99;
        // horseX starts at 99 and keeps the least x seen until the horse hides. The charge must
        // reach -10 when rounded to one decimal place.
        Assert.True(Host.RunUntil(() => { horseX = Mathf.Min(horseX, horse.transform.position.x); return !horse.gameObject.activeSelf; }, 5));
        Assert.Equal(-10, horseX, 1);
        Assert.True(Host.RunUntil(() => !head.gameObject.activeSelf, 5));

        // The other wall run: lava balls drop from above onto the player's x.
        Assert.True(Host.RunUntil(() => Find<LavaBall>() != null, 12));
        var ball = Find<LavaBall>().transform;
        // The ball spawns at height 6.5 straight above the player's current x. Within 0.3 s it
        // must be falling below 6.
        Assert.Equal(new Vector2(Player.transform.position.x, 6.5f), (Vector2)ball.position);
        Host.Run(0.3f);
        Assert.True(ball.position.y < 6);

        // Three hits of 20 must end the knight. When it goes, the orb shows and the head and horse
        // are hidden too.
        Hit(knight, 3);
        Assert.True(Host.RunUntil(() => !knight.gameObject.activeSelf, 2));
        Assert.True(orb.gameObject.activeSelf);
        Assert.False(head.gameObject.activeSelf || horse.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void KnightOutOfRangeWalksWallToWallWithoutAttacking_UntilThePlayerComesDown()
    {
        Load("PumpkinRoom");
        // At this height the player is out of the knight's range.
        Player.transform.position = new Vector3(-7, 8, 0); // up on the ledge
        var knight = Hidden<PumpkinKnight>();
        // The 3.5 s covers the intro.
        Host.Run(3.5f);
        // It walks 2 a second, whatever the frame length.
        foreach (float frame in new[] { 1 / 30f, 1 / 120f })
        {
            // Waits until the knight is near the middle, so the half second that follows can't
            // reach a wall.
            Assert.True(Host.RunUntil(() => Mathf.Abs(knight.transform.position.x) < 4, 8));
            float x = knight.transform.position.x;
            // Runs 0.5 s in steps of the given frame length. A move of 1 (to two decimals) means a
            // speed of 2 per second at both 30 and 120 frames per second.
            Host.Run(0.5f, frame);
            Assert.Equal(1, Mathf.Abs(knight.transform.position.x - x), 2);
        }
        float min = 99, max = -99;
        // RunUntil gives false when time runs out. So for 17 s the state never goes above 1,
        // meaning no attack, while the extents of x are recorded.
        Assert.False(Host.RunUntil(() =>
        {
            min = Mathf.Min(min, knight.transform.position.x);
            max = Mathf.Max(max, knight.transform.position.x);
            return State(knight) > 1;
        }, 17));
        // Passing both -8 and 8 shows it walked from wall to wall.
        Assert.True(min < -8 && max > 8);
        Hold(1);
        // Holding right walks the player off the ledge; below y 1 it is down on the floor.
        Assert.True(Host.RunUntil(() => Player.transform.position.y < 1, 3));
        Hold(0);
        // Once the player is in range, an attack state must begin within 8 s.
        Assert.True(Host.RunUntil(() => State(knight) > 1, 8));
        NoScriptErrors();
    }

    [Fact]
    public void HandBossShowsWithItsRoom_SlamsItsHands_ThenFaceAttacksAlongEachFPathInTurn()
    {
        Load("HandRoom");
        Random.InitState(2); // a draw in which the second face attack picks 0
        var boss = Hidden<HandBoss>();
        var mover = boss.GetComponent<splineMove>();
        var left = GameObject.Find("LeftHand").transform;
        var right = GameObject.Find("RightHand").transform;
        Assert.True(Host.RunUntil(() => boss.gameObject.activeSelf, 0.2f));
        // At 2.1 s into the intro the left hand is at 4.5 and the boss at 1.5.
        Host.Run(2.1f);
        Player.GodMode = true; // the player stays out of it
        Assert.True(Player.DisablePlayerMovement);
        Assert.Equal(4.5f, left.position.y, 2);
        Assert.Equal(1.5f, boss.transform.position.y, 2);
        Assert.True(Played("LaughFx") && Bar("BossLifeBarFill") > 0.8f);
        Host.Run(2);
        Assert.False(Player.DisablePlayerMovement);
        // By 4.1 s the boss has risen to 10.5 and the player is free.
        Assert.Equal(10.5f, boss.transform.position.y, 2);

        // Both hands below 1.1 is taken as the slam landing.
        Assert.True(Host.RunUntil(() => left.position.y < 1.1f && right.position.y < 1.1f, 8));
        Assert.True(Played("SmashFx") && Shakes());

        // Nine slams on, three face attacks: each F-path once, back up F-Start after each.
        var paths = new List<string>();
        Vector3 thirdEnd = Vector3.zero;
        Assert.True(Host.RunUntil(() =>
        {
            // An empty string stands for no path, so the first path seen counts as a change.
            string now = mover.pathContainer?.name ?? "";
            // Records each change of path name. Since it moves back up F-Start after each attack,
            // the entries alternate.
            if (now != (paths.LastOrDefault() ?? ""))
            {
                // Leaving F-Third, the boss stands where that path ended.
                if (paths.LastOrDefault() == "F-Third") thirdEnd = boss.transform.position;
                paths.Add(now);
                // The trail must be on at every change, the return up F-Start included. A failed
                // Assert inside the lambda throws and ends the test at once.
                Assert.True(boss.GetComponent<SpriteTrail>().TrailEnabled);
            }
            // Six entries are three face attacks, each with its return.
            return paths.Count == 6;
        }, 45));
        Assert.Equal(new[] { "F-Third", "F-Start", "F-First", "F-Start", "F-Second", "F-Start" }, paths);
        Assert.Equal(new Vector3(-5, 1.5f, 0), thirdEnd); // the short path run to its end
        NoScriptErrors();
    }

    [Fact]
    public void AHandLostBeforeTheOtherLeavesItsTwinSlamming_BothLostStopTheAttacks_AndDeathShowsTheOrb()
    {
        Load("HandRoom");
        var boss = Hidden<HandBoss>();
        var orb = Hidden<LevelFinishOrb>();
        var left = GameObject.Find("LeftHand");
        var right = GameObject.Find("RightHand");
        var leftBar = GameObject.Find("LeftHandLifeBar").GetComponent<Image>();
        // By 4.5 s the intro is over.
        Host.Run(4.5f);
        Assert.False(leftBar.enabled);
        Hit(left.transform, 1);
        Assert.True(leftBar.enabled);
        // One hit of 20 leaves the left bar's x scale at 0.005, checked to four decimals, while
        // the right hand's bar stays hidden.
        Assert.Equal(0.005f, leftBar.rectTransform.localScale.x, 4);
        Assert.False(GameObject.Find("RightHandLifeBar").GetComponent<Image>().enabled);
        Host.Run(1);
        // A second later the bar has hidden itself again.
        Assert.False(leftBar.enabled);
        // The second hit kills the left hand.
        Hit(left.transform, 1);
        Assert.True(Host.RunUntil(() => !left.activeSelf, 2));

        float y = right.transform.position.y;
        // The right hand still slams: it drops below 1.1, then rises above where it started.
        Assert.True(Host.RunUntil(() => right.transform.position.y < 1.1f, 6));
        Assert.True(Host.RunUntil(() => right.transform.position.y > y, 4));
        Assert.True(Played("SmashFx") && boss.gameObject.activeSelf);

        // Two hits kill the right hand too.
        Hit(right.transform, 2);
        Assert.True(Host.RunUntil(() => !right.activeSelf, 2));
        Host.Step();
        // No more attacks: it drifts sideways, bobbing, and turns at the walls.
        float minX = 99, maxX = -99, minY = 99, maxY = -99;
        // The lambda always returns false, so this runs the full 12 s while the extents are kept;
        // its result is not asserted.
        Host.RunUntil(() =>
        {
            var p = boss.transform.position;
            minX = Mathf.Min(minX, p.x); maxX = Mathf.Max(maxX, p.x); minY = Mathf.Min(minY, p.y); maxY = Mathf.Max(maxY, p.y);
            return false;
        }, 12);
        // It must pass x -6 and 6 and bob between 0.05 and 0.5 high.
        Assert.True(minX < -6 && maxX > 6 && maxY - minY > 0.05f && maxY - minY < 0.5f);
        // No path is assigned, so no face attack is running.
        Assert.Null(boss.GetComponent<splineMove>().pathContainer);

        // With both hands gone, three hits kill the boss and the orb shows.
        Hit(boss, 3);
        Assert.True(Host.RunUntil(() => !boss.gameObject.activeSelf, 2));
        Assert.True(orb.gameObject.activeSelf);
        // The attack under way when a hand went still asks it to move and shake; Unity refuses, as here.
        Assert.All(Host.Errors, e => Assert.Contains("Coroutine couldn't be started because the the game object", e));
    }

    [Fact]
    public void HandBossLosingBothHandsInItsIntroWanders_AtOneSpeedAndBobRateWhateverTheFrameLength()
    {
        Load("HandRoom");
        var boss = Hidden<HandBoss>();
        var left = GameObject.Find("LeftHand");
        var right = GameObject.Find("RightHand");
        Assert.True(Host.RunUntil(() => boss.gameObject.activeSelf, 0.2f));
        Host.Run(1.1f); // the intro: it has come down among its hands
        // Two hits kill each hand.
        Hit(left.transform, 2);
        // The 0.3 s lets the first kill's slow-down pass before the second.
        Host.Run(0.3f); // the kill's slow-down
        Hit(right.transform, 2);
        Assert.True(Host.RunUntil(() => !left.activeSelf && !right.activeSelf, 1.5f));
        Host.Run(0.5f);
        // It wanders at 6 a second (speed 2 at its size 3), bobbing once each 1.13 s (0.005 of phase per 0.018 s).
        foreach (float frame in new[] { 1 / 30f, 1 / 120f })
        {
            // Starts near the middle so the measured stretch can't meet a wall.
            Assert.True(Host.RunUntil(() => Mathf.Abs(boss.transform.position.x) < 2, 4));
            float x = boss.transform.position.x, y = boss.transform.position.y, dy = 0;
            Host.Run(0.5f, frame);
            // 3 in 0.5 s is 6 a second, rounded to one decimal place.
            Assert.Equal(3, Mathf.Abs(boss.transform.position.x - x), 1);
            int turns = 0;
            Host.RunUntil(() =>
            {
                // d*dy below zero means the vertical direction reversed. dy keeps the last nonzero
                // step, so a frame with no vertical move doesn't reset it.
                float d = boss.transform.position.y - y;
                if (d * dy < 0) turns++;
                if (d != 0) dy = d;
                y = boss.transform.position.y;
                return false;
            }, 3.39f, frame);
            Assert.InRange(turns, 5, 7); // three bobs
        }
        NoScriptErrors();
    }

    [Fact]
    public void GhostBossRisesFillsItsBar_ThenFliesEachPathOnceBackToStartBobbingBetween_AndItsDeathShowsTheOrb()
    {
        Load("GhostRoom");
        var ghost = Hidden<GhostBoss>();
        var orb = Hidden<LevelFinishOrb>();
        var mover = ghost.GetComponent<splineMove>();
        var trail = ghost.GetComponent<SpriteTrail>();
        // Its place before it is shown is where each attack must bring it back to.
        var home = ghost.transform.position;
        Assert.True(Host.RunUntil(() => ghost.gameObject.activeSelf, 0.2f));
        Host.Run(2);
        Assert.True(Player.DisablePlayerMovement && Played("SpikeFx"));
        // After 2 s the intro has the player held, SpikeFx played, state 2, and the bar only part
        // filled.
        Assert.Equal(2, State(ghost));
        Assert.InRange(Bar("BossLifeBarFill"), 0.1f, 0.9f);
        Assert.True(Host.RunUntil(() => !Player.DisablePlayerMovement, 1));
        Assert.True(Bar("BossLifeBarFill") >= 1);

        var paths = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            // x is taken at the start of each wait. Before the trail comes on, the ghost must bob
            // more than 0.1 and drift more than 4 to the left.
            float minY = 99, maxY = -99, x = ghost.transform.position.x;
            Assert.True(Host.RunUntil(() =>
            {
                minY = Mathf.Min(minY, ghost.transform.position.y); maxY = Mathf.Max(maxY, ghost.transform.position.y);
                return trail.TrailEnabled;
            }, 5));
            Assert.True(maxY - minY > 0.1f && ghost.transform.position.x < x - 4);
            // Waits for a path other than Start, which is the attack's own path.
            Assert.True(Host.RunUntil(() => mover.pathContainer != null && mover.pathContainer.name != "Start", 1));
            paths.Add(mover.pathContainer.name);
            // At the switch back to Start the ghost stands where the attack path ended; for Third
            // that is 8 left of home and 2 up.
            Assert.True(Host.RunUntil(() => mover.pathContainer.name == "Start", 7));
            if (paths[i] == "Third") Assert.Equal(home + new Vector3(-8, 2, 0), ghost.transform.position);
            // Once the trail goes off it must be exactly home again.
            Assert.True(Host.RunUntil(() => !trail.TrailEnabled, 2.1f));
            Assert.Equal(home, ghost.transform.position);
        }
        // Sorted, so only that each path came once is checked, not their order.
        Assert.Equal(new[] { "First", "Second", "Third" }, paths.OrderBy(p => p));

        // Three hits end it and the orb shows.
        Hit(ghost, 3);
        Assert.True(Host.RunUntil(() => !ghost.gameObject.activeSelf, 2));
        Assert.True(orb.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void BossRushWakesEachBossInItsRoom_AndItsShutDoorStopsThePlayerUntilTheBossIsBeaten()
    {
        Load("StartMenu");
        Press("BossRushButton");
        // The button must load the BossRush scene within 2 s.
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "BossRush", 2));
        Host.Run(0.1f);
        var ghost = Hidden<GhostBoss>();
        var wolf = Hidden<WolfBeast>();
        var zombie = Hidden<ZombieBoss>();
        // Only the ghost is awake at first; the other bosses wait in their rooms.
        Assert.True(ghost.gameObject.activeSelf && SavedGameData.instance.bossIsActive);
        Assert.False(wolf.gameObject.activeSelf || zombie.gameObject.activeSelf);
        Assert.False(Hidden<PumpkinKnight>().gameObject.activeSelf || Hidden<HandBoss>().gameObject.activeSelf);
        Host.Run(3);

        // Walking right into the door at doorX: while the boss lives the gate stays shut and stops the
        // player; once it is beaten, the player steps back and the door opens as he walks into it again.
        void ShutUntilBeaten(Component boss, float doorX)
        {
            // The door whose x equals doorX exactly; Single throws unless there is one. Its _door
            // child is the gate that rises.
            var gate = Object.FindObjectsOfType<Door>().Single(d => d.transform.position.x == doorX)._door.transform;
            // The player can't die while it waits at the door.
            Player.GodMode = true;
            Hold(1);
            Assert.False(Host.RunUntil(() => Player.transform.position.x > doorX - 0.6f, 6));
            Assert.True(Player.transform.position.x > doorX - 1);
            // A y of 1.5 is the shut gate.
            Assert.Equal(1.5f, gate.position.y);
            Hit(boss, 3);
            // The boss must be gone and bossIsActive cleared before the door will open.
            Assert.True(Host.RunUntil(() => !boss.gameObject.activeSelf && !SavedGameData.instance.bossIsActive, 2));
            // Half a second walking back, then right again into the door.
            Hold(-1);
            Host.Run(0.5f);
            Hold(1);
            // The gate rising above 2 is the door opening.
            Assert.True(Host.RunUntil(() => gate.position.y > 2, 2));
            // The walk ends with Hold(1) still set, so the player keeps walking right toward the
            // next room.
            Assert.True(Host.RunUntil(() => Player.transform.position.x > doorX + 1, 3));
        }

        ShutUntilBeaten(ghost, 10);
        Assert.True(Played("DoorFx"));
        // Each later boss with the tag of its own life bar and the x of the door past its room.
        foreach (var (boss, bar, doorX) in new (Component, string, float)[] { (wolf, "wolfLife", 30), (zombie, "zombieLife", 50) })
        {
            Assert.True(Host.RunUntil(() => boss.gameObject.activeSelf, 2));
            // The bar's object may not exist until the boss shows, so the tag is checked before
            // Bar reads it.
            Assert.True(Host.RunUntil(() => GameObject.FindGameObjectWithTag(bar) != null && Bar(bar) >= 1, 5));
            ShutUntilBeaten(boss, doorX);
        }
        NoScriptErrors();
    }
}
