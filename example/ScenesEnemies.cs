// The ground enemies: their prefabs and projectiles, spawners, and a level with enemies placed in the
// player's room.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static readonly Dictionary<string, GameObject> enemyAssets = new Dictionary<string, GameObject>();

    /// <summary>An enemy or projectile prefab, built once per name.</summary>
    static GameObject Asset(string name, Action<GameObject> build)
    {
        if (!enemyAssets.TryGetValue(name, out var go)) enemyAssets[name] = go = Host.Prefab(name, build);
        return go;
    }

    /// <summary>A level's common parts and level 1's room and floor (top at y 0), with more ground for
    /// enemies to meet: a wall left of the player's start (x -6.5 to -5.5), a floating ledge right of it
    /// (x 8 to 12, top 3) and ground running on past the room's right edge (x 60). <paramref name="place"/>
    /// puts the enemies into the "Enemies" group, tagged enemy as BibBob's Start expects of its group.</summary>
    public static void EnemyLevel(string name, Action<Transform> place)
    {
        LevelBase(name, new Rect(-10, -2, 70, 14));
        Ground("Floor", new Vector3(25, -0.5f, 0), 70, 1);
        Ground("Wall", new Vector3(-6, 2, 0), 1, 4);
        Ground("Ledge", new Vector3(10, 2.75f, 0), 4, 0.5f);
        Ground("Bridge", new Vector3(63, -0.5f, 0), 6, 1);
        place(Make("Enemies", Vector3.zero, null, "enemy").transform);
    }

    /// <summary>A copy of the prefab in the group at (x, y), its x scale signed by <paramref name="facing"/>
    /// (most enemies walk left at +x scale).</summary>
    public static GameObject Place(this Transform group, GameObject prefab, float x, float y, float facing = 1)
    {
        var go = UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity, group);
        var s = go.transform.localScale;
        go.transform.localScale = new Vector3(Mathf.Abs(s.x) * Mathf.Sign(facing), s.y, s.z);
        return go;
    }

    /// <summary>A spawner tagged EnemySpawner: its trigger box sends out <paramref name="count"/> of the
    /// enemy while the player stands in it.</summary>
    public static EnemySpawner Spawner(this Transform group, GameObject enemy, int count, Vector3 at, Vector2 size, Action<EnemySpawner> setup = null)
    {
        var go = Make(enemy.name + "Spawner", at, group, "EnemySpawner");
        go.Box(size.x, size.y, true);
        return go.Add<EnemySpawner>(s => { s.enemyToSpawn = enemy; s.NumberOfEnemies = count; setup?.Invoke(s); });
    }

    static ParticleSystem DeadFire() => Asset("DeadFire", go => go.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();

    /// <summary>What an enemy's body carries: the tag the player's attacks look for, a trigger box, a
    /// sprite, an animator, the raycast mover when it walks, EnemyClass and EnemyHealthManager, and a
    /// child tagged Enemy that the level bounds turn back. EnemyClass comes before the enemy's own script,
    /// so its SetActive(true) on enable goes first and the script's OnEnable (a zombie's rise) has the
    /// last word.</summary>
    static GameObject EnemyBody(GameObject go, float width, float height, bool walks = true)
    {
        go.tag = "enemy";
        go.layer = EnemyLayer;
        go.Box(width, height, true);
        go.Draw(go.name, width, height);
        go.AddComponent<Animator>();
        if (walks) go.Add<Controller2D>(c => c.collisionMask = GroundMask);
        go.AddComponent<EnemyClass>();
        go.Add<EnemyHealthManager>(h => { h.hurtFx = Clip("EnemyHurtFx"); h.deadFx = Clip("EnemyDeadFx"); h._particleSystem = DeadFire(); });
        Make("Bounds", Vector3.zero, go.transform, "Enemy").Box(width, height, true);
        return go;
    }

    public static GameObject Zombie => Asset("Zombie", go => EnemyBody(go, 0.8f, 1.6f).Add<Zombie>(z => z.XaxisSpeed = 2));

    public static GameObject SkullArcher => Asset("SkullArcher", go => EnemyBody(go, 0.8f, 1.6f).Add<SkullArcher>(a =>
    {
        a.XaxisSpeed = 1; a.FireDistance = 12; a.Bow = Clip("BowFx"); a.Projectile = Arrow;
    }));

    /// <summary>The arrow's sprite is a child, so it can turn along the arc while the box stays put.</summary>
    static GameObject Arrow => Asset("Arrow", go =>
    {
        go.Box(0.6f, 0.2f, true);
        var sprite = Make("ArrowSprite", Vector3.zero, go.transform);
        sprite.Draw("Arrow", 0.6f, 0.2f);
        sprite.AddComponent<Animator>();
        go.Add<Arrow>(a => { a.impactFx = Clip("ArrowImpactFx"); a.ChildSprite = sprite; });
    });

    public static GameObject SpikeKnight => Asset("SpikeKnight", go => EnemyBody(go, 0.8f, 1.6f).Add<SpikeKnight>(k =>
    {
        k.XaxisSpeed = 1.5f; k.sightMask = PlayerMask;
        k.Axe = Asset("KnightAxe", axe => { axe.Box(1.6f, 0.6f, true); axe.Draw("KnightAxe", 1.6f, 0.6f); axe.Add<EnemyClass>(e => e.isWeapon = true); });
    }));

    public static GameObject HunchBack => Asset("HunchBack", go =>
    {
        go.transform.localScale = new Vector3(2, 2, 1);
        EnemyBody(go, 0.5f, 0.6f).Add<HunchBack>(h => h.XaxisSpeed = 2);
    });

    public static GameObject GreenSkullSlime => Asset("GreenSkullSlime", go => EnemyBody(go, 0.8f, 0.6f).Add<GreenSkullSlime>(s => s.XaxisSpeed = 1.5f));

    public static GameObject BibBob => Asset("BibBob", go => EnemyBody(go, 0.8f, 0.8f).Add<BibBob>(b => { b.XaxisSpeed = 1; b.sightMask = PlayerMask; }));

    public static GameObject LittleShadow => Asset("LittleShadow", go => EnemyBody(go, 0.6f, 1).Add<LittleShadow>(s => s.XaxisSpeed = 1.5f));

    public static GameObject BoneThrower => Asset("BoneThrower", go => EnemyBody(go, 0.8f, 1.6f).Add<BoneThrower>(b =>
    {
        b.XaxisSpeed = 1; b.FireDistance = 8; b.DelayTime = 2; b.AxeFX = Clip("ThrowFx"); b.Projectile = Bone;
    }));

    /// <summary>A skeleton standing still that throws bones at a player in range.</summary>
    public static GameObject BoneTosser => Asset("BoneTosser", go => EnemyBody(go, 0.8f, 1.6f, walks: false).Add<EnemyFire>(f =>
    {
        f.bone = Bone; f.DistanceTillShoot = 8; f.CoolDownTime = 2;
    }));

    /// <summary>The bone spins on a child sprite, so its box stays upright.</summary>
    static GameObject Bone => Asset("EnemyBone", go =>
    {
        go.Box(0.5f, 0.5f, true);
        var sprite = Make("BoneSprite", Vector3.zero, go.transform);
        sprite.Draw("Bone", 0.5f, 0.5f);
        sprite.AddComponent<Animator>();
        sprite.AddComponent<Rotation>();
        go.Add<EnemyBone>(b => { b.impactFx = Clip("BoneImpactFx"); b.ThrowPower = 20; b.moveSpeed = 6; });
    });

    /// <summary>The crawler turns its whole object round the terrain and registers it to wait for its room.
    /// The body it carries takes the hits and, dying, takes its EnemyParent down with it; the body's
    /// EnemyClass, a weapon's so it registers nothing more, hurts by touch and leaves the body in place.</summary>
    public static GameObject WallCrawler => Asset("WallCrawler", go =>
    {
        go.AddComponent<EnemyParent>();
        go.Add<WallCrawler>(w => { w.collisionMask = GroundMask; w.speed = 2; });
        go.AddComponent<EnemyClass>();
        var body = EnemyBody(Make("CrawlerBody", Vector3.zero, go.transform), 0.6f, 0.6f, walks: false);
        body.GetComponent<EnemyClass>().isWeapon = true;
        body.GetComponent<EnemyClass>().SetPositionAfterDisable = false;
        body.GetComponent<EnemyHealthManager>().EnemyParent = true;
        body.GetComponent<EnemyHealthManager>().enemyHealth = 10;
    });

    public static GameObject FishMan => Asset("FishMan", go => EnemyBody(go, 0.8f, 1.6f).Add<FishMan>(f =>
    {
        f.XaxisSpeed = 1;
        f.Projectile = Asset("EnemyFireBall", ball =>
        {
            ball.Box(0.5f, 0.5f, true);
            ball.Draw("FireBall", 0.5f, 0.5f);
            ball.AddComponent<Animator>();
            ball.Add<EnemyFireBall>(b => { b.impactFx = Clip("FireBallFx"); b.speed = 6; });
        });
    }));
}
