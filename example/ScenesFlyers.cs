// The flying enemies, the stone pillar and the projectiles enemies fire, drop or roll, as the level scenes
// hold them. Each piece is built into the scene being built; Register makes a level scene holding pieces.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    public static class Flyers
    {
        /// <summary>Registers a level scene (level 1's parts: managers, camera, player, floor) holding more pieces,
        /// under a level number (LevelComplete reads the scene name as one).</summary>
        public static void Register(string name, Action pieces) => Host.RegisterScene(name, () =>
        {
            Level("1");
            pieces();
        });

        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static GameObject Prefab(string name, Action<GameObject> build) =>
            prefabs.TryGetValue(name, out var p) && p != null ? p : prefabs[name] = Host.Prefab(name, build);

        /// <summary>An object on the enemy layer with its sprite, animator and trigger box.</summary>
        static GameObject Body(GameObject go, float size, string tag = "enemy")
        {
            go.tag = tag;
            go.layer = EnemyLayer;
            go.Box(size, size, true);
            go.Draw(go.name, size, size);
            go.AddComponent<Animator>();
            return go;
        }

        /// <summary>An enemy: hurts the player on contact (EnemyClass) and takes the player's hits
        /// (EnemyHealthManager, with its death fire).</summary>
        static GameObject Enemy(GameObject go, float size = 1)
        {
            Body(go, size);
            go.AddComponent<EnemyClass>();
            go.Add<EnemyHealthManager>(h =>
            {
                h._particleSystem = Prefab("DeadFire", f => f.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();
                h.hurtFx = Clip("EnemyHurtFx"); h.deadFx = Clip("EnemyDeadFx");
            });
            return go;
        }

        /// <summary>An enemy placed in the level under a group object, so it registers with MainGameManager and
        /// hides until its room is shown.</summary>
        static GameObject Placed(string name, Vector3 at) => Enemy(Make(name, at, Make(name + "Group", Vector3.zero).transform));

        public static FlyingBat Bat(Vector3 at, bool asleep) => Placed(asleep ? "SleepingBat" : "Bat", at)
            .Add<FlyingBat>(b => { b.AppearFx = Clip("BatFx"); b.isAsleep = asleep; b.flySpeed = 6; b.dropTime = 0.5f; });

        public static GreenSkullFly GreenSkull(Vector3 at)
        {
            var go = Placed("GreenSkull", at);
            go.Add<Controller2D>(c => c.collisionMask = GroundMask);
            return go.Add<GreenSkullFly>(s => s.flySpeed = 5);
        }

        public static BigSkullHead BigSkull(Vector3 at) =>
            Placed("BigSkull", at).Add<BigSkullHead>(s => { s.flySpeed = 4; s.AppearFx = Clip("BigSkullFx"); });

        public static SMC_Ghost Ghost(Vector3 at) => Placed("Ghost", at).Add<SMC_Ghost>(g => g.MoveSpeed = 5);

        /// <summary>The bird flies left (scale 1) and drops a bomb from its pool: it pops up, falls under
        /// gravity with a Controller2D and blows up on what it meets.</summary>
        public static BirdBomb Bird(Vector3 at) => Placed("BombBird", at).Add<BirdBomb>(b =>
        {
            b.FlySpeed = 4; b.FireDistance = 3; b.impactFx = Clip("BirdFx");
            b.Projectile = Prefab("EnemyBomb", go =>
            {
                Body(go, 0.5f).Add<Controller2D>(c => c.collisionMask = GroundMask);
                go.Add<EnemyBomb>(e => e.impactFx = Clip("BombFx"));
            });
        });

        /// <summary>The pumpkin head fires a fireball, which flies the way the head faces.</summary>
        public static PumpkinEnemyHead PumpkinHead(Vector3 at) => Placed("PumpkinHead", at).Add<PumpkinEnemyHead>(p =>
            p.Projectile = Prefab("EnemyFireBall", go => Body(go, 0.5f).Add<EnemyFireBall>(f => { f.speed = 6; f.impactFx = Clip("FireBallFx"); })));

        /// <summary>The zombie boss's head, which the boss instantiates and shows.</summary>
        public static GameObject ZombieHead => Prefab("ZombieHead", go => Enemy(go).Add<ZombieHead>(z => { z.flySpeed = 3; z.AppearFx = Clip("ZombieHeadFx"); }));

        /// <summary>A pillar 2.2 high, facing right (scale -1): it hands its projectiles the facing
        /// -scale.x = 1, with which the green ball aims at the player and the saw runs right. Stood on a floor
        /// (at y = floor + 1.1) it drops its saw 0.8 above the floor, a height from which the saw's 0.18 falling
        /// steps end within its 0.15 rays of the floor; from some heights they pass into the floor.</summary>
        public static StonePillar Pillar(Vector3 at, bool saw)
        {
            var go = Make(saw ? "SawPillar" : "StonePillar", at);
            go.transform.localScale = new Vector3(-1, 1, 1);
            go.layer = EnemyLayer;
            go.Box(1, 2.2f, true);
            go.Draw("StonePillar", 1, 2.2f);
            go.AddComponent<Animator>();
            return go.Add<StonePillar>(p =>
            {
                p.SpitsSaw = saw;
                p.FireDelay = 2;
                p.Projectile = saw
                    ? Prefab("EnemySaw", s => Body(s, 0.5f, "Untagged").Add<EnemySaw>(e => { e.collisionMask = GroundMask; e.speed = 3; e.sawFx = Clip("SawFx"); }))
                    : Prefab("EnemyGreenBall", s => Body(s, 0.5f).Add<EnemyGreenBall>(e => { e.flySpeed = 6; e.shootFx = Clip("GreenBallFx"); e.impactFx = Clip("GreenBallHitFx"); }));
            });
        }

        /// <summary>A lava ball spawner (tagged EnemySpawner, so its balls keep out of the room lists), throwing
        /// its ball up and to the right every 2 s.</summary>
        public static LavaBallSpawner LavaBalls(Vector3 at) => Make("LavaBallSpawner", at, null, "EnemySpawner").Add<LavaBallSpawner>(s =>
        {
            s.spawnDelay = 2; s.XaxisSpeed = 5; s.jumpHeight = 12; s.RotateSpeed = 600;
            s._lavaBall = Prefab("LavaBall", go => { Body(go, 0.8f, "Untagged").AddComponent<EnemyClass>(); go.AddComponent<LavaBall>(); }).GetComponent<LavaBall>();
        });

        /// <summary>The pumpkin knight's falling lava ball.</summary>
        public static GameObject BossLavaBall => Prefab("BossLavaBall", go =>
        {
            Body(go, 0.8f, "Untagged").AddComponent<EnemyClass>();
            go.Add<BossLavaBall>(b => b.LavaFx = Clip("LavaFx"));
        });

        /// <summary>A bouncing ball; scale 1 rolls it left, -1 right.</summary>
        public static BallBounce BouncingBall(Vector3 at, float facing)
        {
            var go = Body(Make("BouncingBall", at), 0.6f);
            go.transform.localScale = new Vector3(facing, 1, 1);
            go.Add<Controller2D>(c => c.collisionMask = GroundMask);
            return go.Add<BallBounce>(b => b.XaxisSpeed = 3);
        }

        /// <summary>The flame horse's lingering flame.</summary>
        public static GameObject Flame => Prefab("LingerFlame", go => { Body(go, 1).AddComponent<EnemyClass>(); go.AddComponent<EnemyFireFloor>(); });
    }
}
