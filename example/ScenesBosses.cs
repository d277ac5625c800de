// The boss rooms: a level's common parts (Scenes.LevelBase) in one walled room with a boss, its life bar
// and the exit orb, as the boss levels hold them. Prefabs are built afresh for each room.
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Registers the three boss rooms of this part: "AqulaRoom", "WolfRoom" and "ZombieRoom".</summary>
    public static void RegisterBossRooms()
    {
        Host.RegisterScene("AqulaRoom", () => BossRoom("aqulaLife", AqulaParts));
        Host.RegisterScene("WolfRoom", () => BossRoom("wolfLife", orb => WolfParts(orb, new Vector3(6, 0.8f, 0))));
        Host.RegisterScene("ZombieRoom", () => BossRoom("zombieLife", orb => ZombieParts(new Vector3(6, 4, 0))));
    }

    static bool BossRushOn => SavedGameData.instance != null && SavedGameData.instance.IsBossRush;

    /// <summary>A room 20 wide from x -4, floor at y 0, walls with inner faces at x -2 and 14, the life bar (tagged
    /// BossLifeBarFill in a level, by the boss's own tag in boss rush) and the exit orb. In a level the boss hides
    /// the orb in its Awake, before the orb's Start, so the orb has noBoss set: else its first Start, once the boss
    /// shows it, would hide it again. In boss rush the boss leaves it alone and the orb hides itself at Start until
    /// Dr Aqula (whose field points at it) shows it. The player starts at (1, 5).</summary>
    static void BossRoom(string rushTag, Action<LevelFinishOrb> addBoss)
    {
        LevelBase("Boss", new Rect(-4, -2, 20, 14));
        Ground("Floor", new Vector3(6, -0.5f, 0), 20, 1);
        Ground("LeftWall", new Vector3(-3, 5, 0), 2, 12);
        Ground("RightWall", new Vector3(15, 5, 0), 2, 12);
        Ground("Ceiling", new Vector3(6, 11.5f, 0), 20, 1);

        var canvas = GameObject.Find("Canvas").transform;
        var bar = UiImage("BossLifeBar", canvas, Color.black);
        UiImage("BossLifeBarFill", bar.transform, Color.red, BossRushOn ? rushTag : "BossLifeBarFill");

        var orb = Make("LevelFinishOrb", new Vector3(3, 6, 0));
        orb.Box(0.8f, 0.8f, true);
        orb.Draw("Orb", 0.8f, 0.8f);
        orb.AddComponent<Animator>();
        orb.Add<Controller2D>(c => c.collisionMask = GroundMask);
        addBoss(orb.Add<LevelFinishOrb>(o => { o.appearFx = Clip("OrbAppearFx"); o.noBoss = !BossRushOn; }));
    }

    /// <summary>What every boss and minion carries: tag "enemy" for the player's hits, a trigger box that hurts the
    /// player, a sprite, an animator, a Controller2D on the ground, its health (death fire from a prefab).</summary>
    static GameObject BossBody(GameObject go, float width, float height, float health, bool isBoss)
    {
        go.tag = "enemy";
        go.layer = EnemyLayer;
        go.Box(width, height, true);
        go.Draw(go.name, width, height);
        go.AddComponent<Animator>();
        go.Add<Controller2D>(c => c.collisionMask = GroundMask);
        go.Add<EnemyHealthManager>(h =>
        {
            h.enemyHealth = health; h.IsBoss = isBoss; h.hurtFx = Clip("EnemyHurtFx"); h.deadFx = Clip("EnemyDeadFx");
            h._particleSystem = Particles("DeadFire");
        });
        go.AddComponent<EnemyClass>();
        if (isBoss) { go.AddComponent<SpriteTrail>(); go.AddComponent<ProCamera2DShake>(); }
        return go;
    }

    static ParticleSystem Particles(string name) => Host.Prefab(name, go => go.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();

    /// <summary>An energy ball or projectile the bosses fire from their pools: it aims at the player once.</summary>
    static GameObject BossBall(string name) => Host.Prefab(name, go =>
    {
        go.Box(0.5f, 0.5f, true);
        go.Draw(name, 0.5f, 0.5f);
        go.AddComponent<Animator>();
        go.Add<EnemyGreenBall>(b => { b.flySpeed = 6; b.impactFx = Clip("BallImpactFx"); b.shootFx = Clip("BallShootFx"); });
    });

    static GameObject BossZombie() => Host.Prefab("Zombie", go => BossBody(go, 0.8f, 1.6f, 20, false).Add<Zombie>(z => z.XaxisSpeed = 2));

    /// <summary>Dr Aqula floating at (6, 2), with its acid below the floor, the beakers, three spike platforms
    /// at its x, the lightning bolts under the ceiling, and zombies to summon.</summary>
    static void AqulaParts(LevelFinishOrb orb)
    {
        var acid = Make("Acid", new Vector3(6, -3, 0));
        acid.Draw("Acid", 20, 2);
        acid.Box(20, 2, true);
        acid.Hurts();
        acid.Add<MoveTiles>(m => { m.PositonToMoveTo = 2.5f; m.waitTime = 5; m.moveSpeed = 1; });
        Make("Beakers", new Vector3(-1, 0.5f, 0)).Add<BeakerBubble>(b =>
        {
            b.bubblesFx = Clip("BubblesFx");
            b.beaker = Host.Prefab("Beaker", go => { go.Draw("Beaker", 0.5f, 1); go.AddComponent<Animator>(); });
        });
        var platforms = new System.Collections.Generic.List<BossSpikePlatform>();
        for (int i = 0; i < 3; i++)
        {
            var p = Make("SpikePlatform" + i, new Vector3(6, 0.5f + i * 2, 0));
            p.Draw("SpikePlatform", 2, 0.5f);
            p.Box(2, 0.5f, true);
            p.Hurts();
            platforms.Add(p.Add<BossSpikePlatform>(s => s.direction = BossSpikePlatformDirection.Left));
        }
        var link = Host.Prefab("ChainLink", go => { go.Draw("ChainLink", 0.5f, 1); go.Box(0.5f, 1, true); go.Hurts(); go.AddComponent<Animator>(); });
        var lightning = Make("Lightning", new Vector3(6, 10, 0)).AddComponent<LightningController>();
        lightning._lightningBoltParent = new LightningBolt[3];
        for (int i = 0; i < 3; i++)
            lightning._lightningBoltParent[i] = Make("Bolt" + i, new Vector3(6 * i, 10, 0), lightning.transform).Add<LightningBolt>(b =>
            {
                b.ChainLink = link; b.SizeOfRadius = 8; b.LaserFx = Clip("LaserFx");
                b.positionList = new[] { Vector3.zero, new Vector3(2, 0, 0), new Vector3(-2, 0, 0) };
            });

        var boss = BossBody(Make("DrAqula", new Vector3(6, 2, 0)), 1.2f, 2, 60, true);
        var firePoint = Make("FirePoint", new Vector3(5.2f, 2, 0), boss.transform).transform;
        boss.Add<DrAqula>(d =>
        {
            d.SmashFx = Clip("SmashFx"); d.LaughFx = Clip("LaughFx"); d.DeadFx = Clip("DeadFx"); d.SlashFx = Clip("SlashFx");
            d.LightningFx = Clip("LightningFx");
            d._levelFinisheOrb = orb;
            d.FirePoint = firePoint;
            d.Projectile = BossBall("AqulaProjectile");
            d.EnergyBall = BossBall("AqulaEnergyBall");
            d.EnemyToSpawn = BossZombie();
            d.BossSpikePlatformList = platforms;
            d.NumberOfEnemies = 3;
            d.XaxisSpeed = 3;
            d._particleSystem = Particles("Smoke");
        });
    }

    /// <summary>The wolf beast standing on the floor at <paramref name="at"/>.</summary>
    static WolfBeast WolfParts(LevelFinishOrb orb, Vector3 at)
    {
        return BossBody(Make("WolfBeast", at), 1.6f, 1.6f, 60, true).Add<WolfBeast>(w =>
        {
            w.HowlFx = Clip("HowlFx"); w.SmashFx = Clip("SmashFx"); w.LaughFx = Clip("LaughFx"); w.DeadFx = Clip("DeadFx");
            w.SlashFx = Clip("SlashFx");
            w._levelFinisheOrb = orb;
            w.Projectile = BossBall("WolfProjectile");
            w.XaxisSpeed = 3;
        });
    }

    /// <summary>The zombie boss floating at <paramref name="at"/>, with its ground zombies and flying heads.</summary>
    static ZombieBoss ZombieParts(Vector3 at)
    {
        var boss = BossBody(Make("ZombieBoss", at), 1.4f, 2, 60, true);
        var firePoint = Make("FirePoint", at + new Vector3(-0.8f, 0, 0), boss.transform).transform;
        return boss.Add<ZombieBoss>(z =>
        {
            z.AppearFx = Clip("AppearFx"); z.LaughFx = Clip("LaughFx"); z.DeadFx = Clip("DeadFx"); z.DashFx = Clip("DashFx");
            z.ChargeFx = Clip("ChargeFx");
            z.Zombie = BossZombie();
            z.ZombieHead = Host.Prefab("ZombieHead", go => BossBody(go, 0.8f, 0.8f, 10, false)
                .Add<ZombieHead>(h => { h.flySpeed = 3; h.AppearFx = Clip("AppearFx"); }));
            z.EnergyBall = BossBall("ZombieEnergyBall");
            z.firePoint = firePoint;
            z.XaxisSpeed = 3;
        });
    }
}
