// The second set of bosses as their rooms hold them: the pumpkin knight, the hand boss and the ghost boss,
// each in a walled room of a level with its life bar and the exit orb, and the boss rush scene.
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static class Bosses2
    {
        /// <summary>Registers the level rooms "PumpkinRoom" (with a ledge high on the left, x -9..-5 at
        /// y 6.75), "HandRoom" and "GhostRoom".</summary>
        public static void Register()
        {
            Host.RegisterScene("PumpkinRoom", () => Room(orb =>
            {
                Ground("Ledge", new Vector3(-7, 6.5f, 0), 4, 0.5f);
                Knight(new Vector3(6, 1, 0), orb);
            }));
            Host.RegisterScene("HandRoom", () => Room(orb => Hand(new Vector3(0, 7.5f, 0))));
            Host.RegisterScene("GhostRoom", () => Room(orb => Ghost(new Vector3(6, 3, 0))));
        }

        static bool Rush => SavedGameData.instance != null && SavedGameData.instance.IsBossRush;
        static readonly Rect FirstRoom = new Rect(-10, -2, 20, 14);

        /// <summary>A level of one room (x -10..10, y -2..12): floor at y 0, walls with inner faces at x -9
        /// and 9, the boss life bar, the exit orb (it stays up once its boss shows it) and
        /// the boss. The player starts at (1, 5).</summary>
        static void Room(Action<LevelFinishOrb> boss)
        {
            LevelBase("Boss", FirstRoom);
            Walls(0);
            LifeBar("BossLifeBar", "BossLifeBarFill");
            boss(Orb(new Vector3(3, 6, 0), true));
        }

        static void Walls(float x)
        {
            Ground("Floor", new Vector3(x, -0.5f, 0), 20, 1);
            Ground("LeftWall", new Vector3(x - 9.5f, 5, 0), 1, 14);
            Ground("RightWall", new Vector3(x + 9.5f, 5, 0), 1, 14);
        }

        static Image LifeBar(string name, string tag)
        {
            var canvas = GameObject.Find("Canvas").transform;
            return UiImage(tag, UiImage(name, canvas, Color.black).transform, Color.red, tag);
        }

        static LevelFinishOrb Orb(Vector3 at, bool stays)
        {
            var orb = Make("LevelFinishOrb", at);
            orb.Box(0.8f, 0.8f, true);
            orb.Draw("Orb", 0.8f, 0.8f);
            orb.AddComponent<Animator>();
            orb.Add<Controller2D>(c => c.collisionMask = GroundMask);
            return orb.Add<LevelFinishOrb>(o => { o.appearFx = Clip("OrbAppearFx"); o.noBoss = stays; });
        }

        static GameObject Prefab(string name, float size, Action<GameObject> build) => Host.Prefab(name, go =>
        {
            go.Box(size, size, true);
            go.Draw(name, size, size);
            build(go);
        });

        static ParticleSystem deadFire;
        static ParticleSystem DeadFire => deadFire != null ? deadFire
            : deadFire = Host.Prefab("DeadFire", go => go.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();

        /// <summary>What the bosses and their parts carry: tag "enemy" for the player's hits, a trigger box
        /// that hurts on touch, a sprite, an animator, their health (the death fire from a prefab).</summary>
        static GameObject Body(string name, Vector3 at, float width, float height, float health, bool isBoss)
        {
            var go = Make(name, at, null, "enemy");
            go.layer = EnemyLayer;
            go.Box(width, height, true);
            go.Draw(name, width, height);
            go.AddComponent<Animator>();
            go.Add<EnemyHealthManager>(h =>
            {
                h.enemyHealth = health; h.IsBoss = isBoss; h.hurtFx = Clip("EnemyHurtFx"); h.deadFx = Clip("EnemyDeadFx");
                h._particleSystem = DeadFire;
            });
            go.AddComponent<EnemyClass>();
            if (isBoss)
            {
                go.Add<Controller2D>(c => c.collisionMask = GroundMask);
                go.AddComponent<SpriteTrail>();
                go.AddComponent<ProCamera2DShake>();
            }
            return go;
        }

        static PathManager Path(string name, params Vector3[] points)
        {
            var path = Make(name, Vector3.zero);
            var waypoints = new Transform[points.Length];
            for (int i = 0; i < points.Length; i++) waypoints[i] = Make("Waypoint " + i, points[i], path.transform).transform;
            return path.Add<PathManager>(p => p.waypoints = waypoints);
        }

        /// <summary>Boss rush: five closed rooms 20 wide in a row (centres at x 0, 20, .. 80) on one floor
        /// under one ceiling, with boss-rush doors between them walled above, the player starting in the
        /// first. The ghost boss waits in room 0, the wolf beast in room 1, the zombie boss in room 2, the
        /// pumpkin knight with its exit orb in room 3 and the hand boss in room 4; each shows its life bar
        /// under its own tag. The boss manager comes last, once the bosses have hidden.</summary>
        public static void BossRush()
        {
            var player = LevelBase("BossRush", FirstRoom);
            var camera = GameObject.Find("Main Camera");
            var rooms = camera.GetComponent<ProCamera2DRooms>();
            for (int i = 1; i < 5; i++) rooms.Rooms.Add(new Room { Dimensions = new Rect(20 * i, 5, 20, 14), ZoomScale = 1 });
            Ground("Floor", new Vector3(40, -0.5f, 0), 100, 1);
            Ground("LeftWall", new Vector3(-9.5f, 5, 0), 1, 14);
            Ground("RightWall", new Vector3(89.5f, 5, 0), 1, 14);
            Ground("Ceiling", new Vector3(40, 12.5f, 0), 100, 1);
            for (int i = 0; i < 4; i++)
            {
                DoorWithGate(new Vector3(10 + 20 * i, 1.5f, 0), true);
                Ground("WallAboveDoor", new Vector3(10 + 20 * i, 7.5f, 0), 1, 9);
            }
            Make("DoorCheck", Vector3.zero, player.transform).Box(0.8f, 1.6f, true).gameObject
                .Add<DoorTrigger>(t => { t.myCam = rooms; t.collisionMask = DoorMask; });

            LifeBar("BossLifeBar", "BossLifeBarFill");
            LifeBar("WolfLifeBar", "wolfLife");
            LifeBar("ZombieLifeBar", "zombieLife");
            LifeBar("PumpkinLifeBar", "pumpkinLife");
            LifeBar("HandLifeBar", "handLife");
            var ghost = Ghost(new Vector3(6, 3, 0));
            var wolf = WolfParts(null, new Vector3(26, 0.8f, 0));
            var zombie = ZombieParts(new Vector3(46, 4, 0));
            var knight = Knight(new Vector3(66, 1, 0), Orb(new Vector3(63, 6, 0), false));
            Hand(new Vector3(80, 7.5f, 0));
            Make("BossManager", Vector3.zero).Add<BossManager>(m =>
            {
                m.GhostBoss = ghost.gameObject; m.WolfBoss = wolf.gameObject; m.ZombieBoss = zombie.gameObject; m.PumpkinBoss = knight.gameObject;
            });
        }

        /// <summary>The pumpkin knight on the floor, its head (which flies from its head point), the
        /// shock wave at its feet, the flame horse with its lingering flames, and the lava balls it drops.</summary>
        public static PumpkinKnight Knight(Vector3 at, LevelFinishOrb orb)
        {
            var knight = Body("PumpkinKnight", at, 1.2f, 2, 60, true);
            var headPoint = Make("HeadPoint", at + new Vector3(0, 1.2f, 0), knight.transform).transform;
            var wave = Make("ShockWave", at + new Vector3(0, -0.8f, 0), knight.transform);
            wave.Box(8, 0.6f, true);
            wave.SetActive(false);

            var head = Body("PumpkinHead", headPoint.position, 0.8f, 0.8f, 1000, false);
            head.Add<PumpkinHead>(h => { h.HeadPosition = headPoint; h.flySpeed = 3; h.jumpFx = Clip("HeadFx"); });
            var horse = Make("FlameHorse", at, null, "enemy");
            horse.Box(2, 1.5f, true);
            horse.Draw("FlameHorse", 2, 1.5f);
            horse.AddComponent<EnemyClass>();
            horse.Add<FlameHorse>(h =>
            {
                h.HorseFx = Clip("HorseFx"); h.FireFx = Clip("FireFx");
                h._lingerFlame = Prefab("LingerFlame", 1, go => { go.AddComponent<EnemyFireFloor>(); go.AddComponent<EnemyClass>(); });
            });

            return knight.Add<PumpkinKnight>(k =>
            {
                k.SmashFx = Clip("SmashFx"); k.LaughFx = Clip("LaughFx"); k.DeadFx = Clip("DeadFx"); k.SlashFx = Clip("SlashFx");
                k._levelFinisheOrb = orb;
                k.HeadStartingPosition = headPoint;
                k._shockWave = wave.AddComponent<ShockWave>();
                k.LavaBall = Prefab("LavaBall", 0.6f, go => { go.Add<LavaBall>(b => b.RotateSpeed = 600); go.AddComponent<EnemyClass>(); });
                k.XaxisSpeed = 2;
            });
        }

        /// <summary>The hand boss (drawn at three times its size) resting 3 above where it is placed, its two
        /// hands (each with its own life bar) 0.5 above that and 4 to each side, the energy ball it fires, and its face-attack
        /// paths: F-First and F-Second sweep the room, F-Third is short, F-Start leads back up.</summary>
        public static HandBoss Hand(Vector3 at)
        {
            Vector3 rest = at + new Vector3(0, 3, 0);
            BigHand hand(string name, float side, bool right)
            {
                var bar = UiImage(name + "LifeBar", GameObject.Find("Canvas").transform, Color.red);
                var go = Body(name, rest + new Vector3(side, 0.5f, 0), 1, 1, 40, false);
                go.AddComponent<ProCamera2DShake>();
                return go.Add<BigHand>(b =>
                {
                    b.isRightHand = right; b.SmashFx = Clip("SmashFx"); b.HandSpeed = 1;
                    if (right) b.RightLifeBarFill = bar; else b.LeftLifeBarFill = bar;
                });
            }
            var left = hand("LeftHand", -4, false);
            var rightHand = hand("RightHand", 4, true);
            var boss = Body("HandBoss", at, 0.7f, 0.7f, 60, true);
            boss.transform.localScale = new Vector3(3, 3, 1); // the size it takes again when it turns
            boss.Add<splineMove>(s => s.speed = 5);
            Path("F-First", rest + new Vector3(-7, -8, 0), rest + new Vector3(-7, -3, 0), rest + new Vector3(7, -3, 0), rest + new Vector3(7, -8, 0));
            Path("F-Second", rest + new Vector3(7, -8, 0), rest + new Vector3(0, -3, 0), rest + new Vector3(-7, -8, 0), rest + new Vector3(0, -5, 0));
            Path("F-Third", rest + new Vector3(5, -9, 0), rest + new Vector3(-5, -9, 0));
            Path("F-Start", rest);
            return boss.Add<HandBoss>(h =>
            {
                h.LaughFx = Clip("LaughFx");
                h._leftBigHand = left; h._rightBigHand = rightHand;
                h.EnergyBall = Prefab("EnergyBall", 0.5f, go =>
                {
                    go.AddComponent<Animator>();
                    go.Add<EnemyGreenBall>(b => { b.flySpeed = 5; b.impactFx = Clip("BallImpactFx"); b.shootFx = Clip("BallShootFx"); });
                });
                h.XaxisSpeed = 2;
            });
        }

        /// <summary>The ghost boss and its paths: First and Second sweep the room, Third is short, Start
        /// leads back to where the ghost is placed.</summary>
        public static GhostBoss Ghost(Vector3 at)
        {
            var ghost = Body("GhostBoss", at, 1.2f, 1.6f, 60, true);
            ghost.Add<splineMove>(s => s.speed = 5);
            Path("First", at + new Vector3(0, 5, 0), at + new Vector3(-13, 5, 0), at + new Vector3(-13, -1.5f, 0), at + new Vector3(1, -1.5f, 0));
            Path("Second", at + new Vector3(-13, -1.5f, 0), at + new Vector3(-6, 5, 0), at + new Vector3(1, -1.5f, 0), at + new Vector3(-6, 5, 0));
            Path("Third", at + new Vector3(-8, 2, 0));
            Path("Start", at);
            return ghost.Add<GhostBoss>(g => { g.LaughFx = Clip("LaughFx"); g.SpikeFx = Clip("SpikeFx"); g.XaxisSpeed = 2; });
        }
    }
}
