// The first bosses in their rooms: Dr Aqula (with its acid, beakers, spike platforms and lightning), the wolf
// beast and the zombie boss, and the exit orb. Attacks are drawn from a bag by Random, so each test seeds it
// for the order it needs. The player's hits go through its own attack: it is put beside the boss (as if it
// had jumped there), faces it and presses Fire1.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    public BossTests() => Scenes.RegisterBossRooms();

    static Player Player => Find<Player>();
    static bool Active(string name) => GameObject.Find(name) != null;
    static GameObject boss;
    static Transform fill;
    static EnemyHealthManager health;

    /// <summary>Loads a boss room with the given seed for the attack bag and plays the intro: the boss hides
    /// after registering, its room shows it, the player is held while the life bar shows and fills.</summary>
    static void Intro(string scene, string name, int seed)
    {
        UnityEngine.Random.InitState(seed);
        Host.LoadScene(scene);
        boss = GameObject.Find(name);
        health = boss.GetComponent<EnemyHealthManager>();
        fill = GameObject.FindGameObjectWithTag(SavedGameData.instance.IsBossRush ? name switch
        { "DrAqula" => "aqulaLife", "WolfBeast" => "wolfLife", _ => "zombieLife" } : "BossLifeBarFill").transform;
        Host.Step();
        Assert.False(fill.parent.gameObject.activeSelf);
        Assert.Equal(0, fill.localScale.x);
        Assert.True(Host.RunUntil(() => Player.DisablePlayerMovement, 2));
        Assert.True(boss.activeSelf);
        Assert.True(Host.RunUntil(() => !Player.DisablePlayerMovement, 4));
        Assert.True(fill.parent.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => fill.localScale.x >= 1, 1));
        Assert.False(Player.GodMode);
    }

    /// <summary>A hit from the side the player is on, or from the given side (-1 left, 1 right).</summary>
    static void Hit(float side = 0)
    {
        var p = Player;
        if (side == 0) side = p.transform.position.x < boss.transform.position.x ? -1 : 1;
        p.transform.position = boss.transform.position + new Vector3(1.4f * side, 0, 0);
        p.transform.localScale = new Vector3(-side, 1, 1);
        Input.SetButton("Fire1", true);
        Host.Step();
        Input.SetButton("Fire1", false);
        Host.Run(0.3f);
    }

    /// <summary>Kills the boss with the player's hits; it fades and goes, and the player can't be hurt any more.</summary>
    static void Kill()
    {
        for (int i = 0; i < 5 && health.CurrentenemyHealth > 0; i++) Hit();
        Assert.True(Host.RunUntil(() => !boss.activeSelf, 1.5f));
        float hp = Player.hitPoints;
        Player.SendMessage("Damage", 20f);
        Assert.Equal(hp, Player.hitPoints);
    }

    static void AssertBar(float part) => Assert.Equal(part, fill.localScale.x, 3);

    [Fact]
    public void DrAqulaFloatsToThePlayerAndRunsEachOfItsSixAttacks()
    {
        Intro("AqulaRoom", "DrAqula", 14);
        Player.GodMode = true; // the player stands through the whole round
        Assert.True(Host.RunUntil(() => boss.transform.position.y > 2.5f, 3));
        Assert.True(boss.transform.position.x < 5.9f);
        Assert.InRange(Vector3.Distance(boss.transform.position, Player.transform.position), 0, 4.5f);

        var acid = GameObject.Find("Acid").transform;
        var beakers = GameObject.Find("Beakers").GetComponentsInChildren<Animator>();
        bool minions = false, balls = false, bolts = false, teleport = false, acidRose = false;
        GameObject spike = null;
        float spikeX = 6;
        Assert.True(Host.RunUntil(() =>
        {
            minions |= UnityEngine.Object.FindObjectsOfType<Zombie>().Length > 0;
            balls |= Active("AqulaEnergyBall(Clone)");
            if (GameObject.Find("SpikePlatform0") is GameObject p) { spike = p; spikeX = Math.Min(spikeX, p.transform.position.x); }
            bolts |= Active("Bolt0") && Active("Bolt2");
            teleport |= Active("AqulaProjectile(Clone)") && !boss.GetComponent<SpriteRenderer>().enabled;
            acidRose |= acid.position.y > -2 && beakers.All(a => a.GetInteger("State") == 1);
            // Once the spike platforms are out, and then once a bolt is, the player stands in its way unguarded.
            bool inSpikes = spikeX == 3 && spike.activeSelf && Player.hitPoints == 100;
            var bolt = Player.hitPoints == 80 ? GameObject.Find("Bolt1") : null;
            Player.GodMode = !inSpikes && bolt == null;
            if (inSpikes) Player.transform.position = new Vector3(3, 0.8f, 0);
            if (bolt != null) Player.transform.position = bolt.transform.position + Vector3.down * 5;
            return minions && balls && spike != null && bolts && teleport && acidRose;
        }, 70));
        Assert.Equal(60, Player.hitPoints); // hurt once by the spikes, once by the bolt
        Assert.Equal(3, spikeX, 3); // thrust 3 toward the player, on the boss's left, then put back
        Assert.False(spike.activeSelf);
        Assert.Equal(new Vector3(6, 0.5f, 0), spike.transform.position);
        Assert.Equal(4, beakers.Length);
        NoScriptErrors();
    }

    [Fact]
    public void DrAqulaHitDuringAnAttackFightsOnButHitNearAWallDodges()
    {
        Intro("AqulaRoom", "DrAqula", 14);
        Assert.True(Host.RunUntil(() => boss.transform.position.y > 2.5f, 3));
        Hit();
        Assert.Equal(40, health.CurrentenemyHealth);
        AssertBar(2 / 3f);
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Zombie>().Length > 0, 3));

        // Back at its start after the attack it floats left; hit from behind, it flies on into the wall.
        Assert.True(Host.RunUntil(() => boss.transform.position.y < 2.2f && boss.transform.position.x < 1, 6));
        Hit(1);
        AssertBar(1 / 3f);
        Assert.True(Host.RunUntil(() => boss.transform.position.y > 7.5f, 1));
        Assert.True(Host.RunUntil(() => boss.transform.position == new Vector3(6, 2, 0), 2));
        NoScriptErrors();
    }

    [Fact]
    public void DrAqulaKilledWhileItsMinionsAreOutTakesThemAlongAndShowsTheOrbWithoutItsSprite()
    {
        Intro("AqulaRoom", "DrAqula", 14);
        var orb = Find<LevelFinishOrb>();
        Assert.Null(orb);
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Zombie>().Length == 3, 6));
        Kill();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Zombie>());
        orb = Find<LevelFinishOrb>();
        Assert.NotNull(orb);
        Host.Run(0.5f);
        // Outside boss rush the orb keeps its sprite off and stays where it is, its appear event or not.
        orb.OrbAppear();
        Host.Run(1);
        Assert.True(orb.gameObject.activeSelf);
        Assert.False(orb.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new Vector3(3, 6, 0), orb.transform.position);
        NoScriptErrors();
    }

    [Fact]
    public void DrAqulasAcidRisesWithTheBeakersBubblingAndStopsWhereItIsWhenTheBossDies()
    {
        Intro("AqulaRoom", "DrAqula", 1); // the acid comes first
        var acid = GameObject.Find("Acid").transform;
        var beaker = GameObject.Find("Beakers").GetComponentInChildren<Animator>();
        Assert.True(Host.RunUntil(() => beaker.GetInteger("State") == 1, 6));
        Assert.True(Host.RunUntil(() => acid.position.y > -2, 3));
        Kill();
        float y = acid.position.y;
        Assert.InRange(y, -1.9f, -0.6f);
        Host.Run(8);
        Assert.Equal(y, acid.position.y, 3);
        NoScriptErrors();
    }

    [Fact]
    public void DrAqulaFliesBackFromItsAcidAttack_AndHiddenMidAttackThenShownAgainAttacksOn()
    {
        Intro("AqulaRoom", "DrAqula", 1); // the acid comes first
        Player.GodMode = true;
        var beaker = GameObject.Find("Beakers").GetComponentInChildren<Animator>();
        Assert.True(Host.RunUntil(() => beaker.GetInteger("State") == 1, 6));
        Assert.Equal(8, boss.transform.position.y, 3);
        Assert.True(Host.RunUntil(() => boss.transform.position == new Vector3(6, 2, 0), 3));
        // The next attack lifts it; hidden as it starts and shown again, it plays its intro and attacks again.
        Assert.True(Host.RunUntil(() => boss.transform.position.y > 2.3f, 10));
        boss.SetActive(false);
        boss.SetActive(true);
        Assert.True(Host.RunUntil(() => Player.DisablePlayerMovement, 2));
        Assert.True(Host.RunUntil(() => !Player.DisablePlayerMovement, 2));
        Assert.True(Host.RunUntil(() => boss.transform.position.y > 2.6f, 10));
        NoScriptErrors();
    }

    [Fact]
    public void ABoltPlacedHigherHangsItsChainFromItself_AsTheBoltsAtZeroHeightDo()
    {
        Load("AqulaRoom");
        var bolt = Find<LightningController>()._lightningBoltParent[0]; // its 8 links built at local height 0
        var copy = UnityEngine.Object.Instantiate(bolt.gameObject, new Vector3(3, 9, 0), Quaternion.identity).transform;
        copy.gameObject.SetActive(true); // builds 8 more links at its own local height 9
        Assert.Equal(16, copy.childCount);
        for (int i = 0; i < 8; i++) Assert.Equal(copy.GetChild(i).localPosition, copy.GetChild(8 + i).localPosition);
        Assert.Equal(9 - 7 * 0.72f, copy.GetChild(15).position.y, 3);
        NoScriptErrors();
    }

    [Fact]
    public void TheAcidRisesByItsDistanceHoldsAndDropsBackFast()
    {
        UnityEngine.Random.InitState(14); // the boss's own acid comes last
        Load("AqulaRoom");
        var acid = Find<MoveTiles>();
        acid.StartCoroutine(acid.MoveAcid()); // as the acid's trigger starts it
        Host.Run(1);
        Assert.Equal(-2, acid.transform.position.y, 1);
        Assert.True(Host.RunUntil(() => acid.transform.position.y > -0.501f, 2));
        Assert.True(Player.hitPoints < 100); // it covers the player's feet
        Player.GodMode = true; // else the player dies in it before it drops
        Host.Run(4.8f);
        Assert.Equal(-0.5f, acid.transform.position.y, 3);
        Assert.True(Host.RunUntil(() => acid.transform.position.y < -2.999f, 0.6f));
    }

    [Fact]
    public void InBossRushTheOrbShowsAtTheBossDeathFallsOnceItAppearsAndHidesWhenTouched()
    {
        Load("StartMenu");
        SavedGameData.instance.IsBossRush = true;
        Intro("AqulaRoom", "DrAqula", 14);
        Assert.Null(Find<LevelFinishOrb>());
        Kill();
        var o = Find<LevelFinishOrb>();
        var sprite = o.GetComponent<SpriteRenderer>();
        Assert.True(sprite.enabled);
        Host.Run(0.5f);
        Assert.Equal(6, o.transform.position.y);
        o.OrbAppear(); // its appear clip's event
        Assert.True(Host.RunUntil(() => o.GetComponent<Controller2D>().collisions.below, 2));
        Host.Step();
        Assert.Equal(0.4f, o.transform.position.y, 2);
        Assert.Equal(1, o.GetComponent<Animator>().GetInteger("State"));
        Input.SetAxis("Horizontal", Math.Sign(o.transform.position.x - Player.transform.position.x));
        Assert.True(Host.RunUntil(() => !sprite.enabled, 5));
        NoScriptErrors();
    }

    [Fact]
    public void TheWolfHowlsWalksChargesClingsToWallsFiresInTheAirAndDies()
    {
        Intro("WolfRoom", "WolfBeast", 1);
        var wolf = boss.GetComponent<WolfBeast>();
        var sounds = BetterSoundManager.instance.effectsSource.Played;
        Assert.Contains(sounds, c => c.name == "HowlFx");
        Player.GodMode = true;
        float x = boss.transform.position.x;
        Host.Run(1);
        Assert.True(boss.transform.position.x < x);
        // The charge: four times its speed along the ground with its trail, into a wall that shakes the screen.
        Assert.True(Host.RunUntil(() => wolf.walkingSpeed == 12, 3));
        Assert.True(boss.GetComponent<SpriteTrail>().TrailEnabled);
        Assert.True(Host.RunUntil(() => sounds.Any(c => c.name == "SmashFx"), 2));
        Assert.Equal(-1.2f, boss.transform.position.x, 1);
        // The wall cling: up a wall, held there.
        Assert.True(Host.RunUntil(() => boss.GetComponent<Animator>().GetInteger("State") == 4, 20));
        Assert.True(boss.transform.position.y > 5);
        // The jumping volley.
        Assert.True(Host.RunUntil(() => Active("WolfProjectile(Clone)"), 25));
        Hit();
        AssertBar(2 / 3f);
        Kill();
        Assert.True(Find<LevelFinishOrb>().gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void TheWolfKilledWithNoSavedGameShowsTheOrbAndStopsCleanly()
    {
        Intro("WolfRoom", "WolfBeast", 1);
        SavedGameData.instance = null;
        Kill();
        Assert.NotNull(Find<LevelFinishOrb>());
        Assert.Equal(0, boss.GetComponent<Animator>().GetInteger("State"));
        NoScriptErrors();
    }

    [Fact]
    public void TheZombieBossFloatsAttacksAtWallsDodgesAfterAHitAndTakesItsMinionsWhenItDies()
    {
        Intro("ZombieRoom", "ZombieBoss", 1);
        var zombieBoss = boss.GetComponent<ZombieBoss>();
        var sprite = boss.GetComponent<SpriteRenderer>();
        Player.GodMode = true;
        // Floating left to the wall, it turns and takes its volley there.
        Assert.True(Host.RunUntil(() => Active("ZombieEnergyBall(Clone)"), 4));
        Assert.Equal(new Vector3(6, 7, 0), boss.transform.position);
        // The dash: steered at the player's height, then four times its speed with its trail for 0.4 s; it
        // holds where the dash ended until it is back to its speed.
        Assert.True(Host.RunUntil(() => zombieBoss.walkingSpeed == 12, 10));
        var trail = boss.GetComponent<SpriteTrail>();
        float x = boss.transform.position.x;
        Assert.True(Host.RunUntil(() => !trail.TrailEnabled, 0.5f));
        float end = boss.transform.position.x;
        Assert.Equal(4.8f, Math.Abs(end - x), 1);
        Assert.True(Host.RunUntil(() => zombieBoss.walkingSpeed == 3, 1));
        Assert.Equal(end, boss.transform.position.x, 3);
        // Summoned zombies; the player walks into the left corner; the teleport to its side and the dash at it,
        // into the wall.
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Zombie>().Length == 2, 10));
        Input.SetAxis("Horizontal", -1);
        Host.Run(1);
        Input.SetAxis("Horizontal", 0);
        Assert.True(Host.RunUntil(() => !sprite.enabled, 10));
        Assert.True(Host.RunUntil(() => sprite.enabled, 1));
        Assert.Equal(-1, boss.transform.position.x, 3);
        Assert.True(Host.RunUntil(() => zombieBoss.walkingSpeed == 12, 2));
        // Back to its speed at the wall, hit from the room's side it turns back, and at the wall it blinks up.
        Assert.True(Host.RunUntil(() => zombieBoss.walkingSpeed == 3, 2));
        Hit(1);
        AssertBar(2 / 3f);
        Assert.True(Host.RunUntil(() => boss.transform.position.y == 8, 1));
        // The next summons are the heads.
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ZombieHead>().Length == 2, 40));
        Kill();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ZombieHead>());
        Assert.True(Find<LevelFinishOrb>().gameObject.activeSelf);
        NoScriptErrors();
    }
}
