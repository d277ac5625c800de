// Hazards and platforms as the level scenes hold them, each built where a scene places it, with its
// prefabs, and the scene's trigger events and animation clips that call into them.
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Events;

/// <summary>The scene's trigger event: calls its listeners while the player is in this trigger (the
/// frame it enters and every frame it stays), and once when the player leaves it.</summary>
public class PlayerTriggerEvent : MonoBehaviour
{
    public UnityEvent whileIn = new UnityEvent(), onExit = new UnityEvent();
    void OnTriggerEnter2D(Collider2D col) { if (col.gameObject.tag == "Player") whileIn.Invoke(); }
    void OnTriggerStay2D(Collider2D col) { if (col.gameObject.tag == "Player") whileIn.Invoke(); }
    void OnTriggerExit2D(Collider2D col) { if (col.gameObject.tag == "Player") onExit.Invoke(); }
}

/// <summary>The spike tile's animation clips: in state 1 the spike is up, and its hurting collider is on.</summary>
public class SpikeClip : MonoBehaviour
{
    public Collider2D spike;
    void LateUpdate() => spike.enabled = GetComponent<Animator>().GetInteger("State") == 1;
}

/// <summary>A clip with an event at its end: once the Animator's bool is set, the clip plays for
/// <see cref="length"/> seconds and its event sends <see cref="message"/> to the object.</summary>
public class ClipEvent : MonoBehaviour
{
    public string parameter, message;
    public float length;
    float played;
    void Update()
    {
        if (!GetComponent<Animator>().GetBool(parameter)) return;
        played += Time.deltaTime;
        if (played >= length) SendMessage(message);
    }
}

public static partial class Scenes
{
    /// <summary>A room for hazards (x -10..30, y -2..12): the level's common parts, the level's borders
    /// along the room's edges, and a floor (top at y 0), with a lava pit from x -1 to 3 under the
    /// respawn point when <paramref name="pit"/> is set.</summary>
    public static Player HazardRoom(bool pit = false)
    {
        var player = LevelBase("Hazards", new Rect(-10, -2, 40, 14));
        foreach (var edge in new[] { new Rect(-11, 12, 42, 1), new Rect(-11, -3, 42, 1), new Rect(-11, -3, 1, 16), new Rect(30, -3, 1, 16) })
            Make("LevelBoarder", edge.center, null, "LevelBoarder").Box(edge.width, edge.height, true);
        if (!pit) Ground("Floor", new Vector3(10, -0.5f, 0), 40, 1);
        else
        {
            Ground("Floor", new Vector3(-5.5f, -0.5f, 0), 9, 1);
            Ground("FloorRight", new Vector3(16.5f, -0.5f, 0), 27, 1);
        }
        return player;
    }

    static GameObject Solid(string name, Vector3 position, float width, float height)
    {
        var go = Ground(name, position, width, height);
        go.Draw(name, width, height);
        return go;
    }

    /// <summary>A sinking platform over lava; the trigger on its top drops it while the player is on it.</summary>
    public static LavaPlatform LavaPlatform(Vector3 position)
    {
        var go = Solid("LavaPlatform", position, 2, 0.5f);
        var lava = go.Add<LavaPlatform>(l => { l.passengerMask = PlayerMask; l.popFx = Clip("PopFx"); l.shakeFx = Clip("ShakeFx"); });
        var top = Make("OnPlatformTrigger", position + new Vector3(0, 0.45f, 0), go.transform);
        top.Box(2, 0.5f, true);
        top.Add<PlayerTriggerEvent>(e => { e.whileIn.AddListener(lava.Drop); e.onExit.AddListener(lava.NotOnPlatform); });
        return lava;
    }

    /// <summary>Acid below and the trigger that starts it rising.</summary>
    public static LavaTrigger LavaTrigger(Vector3 position, Vector3 acidPosition)
    {
        var acid = Make("Acid", acidPosition);
        acid.Draw("Acid", 20, 4);
        acid.Box(20, 4, true);
        acid.Hurts();
        var moveTiles = acid.AddComponent<MoveTiles>();
        var go = Make("LavaTrigger", position);
        go.Box(2, 3, true);
        go.AddComponent<ProCamera2DShake>();
        return go.Add<LavaTrigger>(t => { t._moveTiles = moveTiles; t.PositonToMoveTo = 3; t.waitTime = 1; t.moveSpeed = 3; });
    }

    /// <summary>What hurts the player on a hazard's trigger: EnemyClass set as a weapon's, so it registers
    /// nothing and is left where it is when hidden.</summary>
    static EnemyClass Hurts(this GameObject go) => go.Add<EnemyClass>(e => { e.isWeapon = true; e.SetPositionAfterDisable = false; });

    static GameObject lavaBall;
    static GameObject LavaBallPrefab()
    {
        if (lavaBall != null) return lavaBall;
        return lavaBall = Host.Prefab("LavaBall", go =>
        {
            go.Draw("LavaBall", 0.6f, 0.6f);
            go.Box(0.6f, 0.6f, true);
            go.Hurts();
            go.AddComponent<LavaBall>();
        });
    }

    /// <summary>A lava ball spawner over the lava; a triggered one throws a wave while the player stands in it.</summary>
    public static LavaBallSpawner LavaBallSpawner(Vector3 position, int balls, bool triggered)
    {
        var go = Make("LavaBallSpawner", position);
        go.Box(3, 3, true);
        return go.Add<LavaBallSpawner>(s =>
        {
            s._lavaBall = LavaBallPrefab().GetComponent<LavaBall>();
            s.NumberOfEnemies = balls; s.Triggered = triggered; s.spawnDelay = 0.5f; s.jumpHeight = 18;
        });
    }

    static GameObject spikeTile;
    /// <summary>One spike tile: its spike, a trigger that hurts the player, is up in animation state 1.</summary>
    static SpikeTile SpikeTilePrefab()
    {
        if (spikeTile == null) spikeTile = Host.Prefab("SpikeTile", go =>
        {
            go.Draw("SpikeTile");
            go.Box(1, 0.5f, true);
            go.AddComponent<Animator>();
            go.Add<SpikeTile>(t => t.spikeFx = Clip("SpikeFx"));
            var spike = Make("Spike", new Vector3(0, 0.5f, 0), go.transform);
            var box = spike.Box(0.8f, 0.6f, true);
            box.enabled = false;
            spike.Add<EnemyClass>(e => { e.isWeapon = true; e.SetPositionAfterDisable = false; });
            go.Add<SpikeClip>(c => c.spike = box);
        });
        return spikeTile.GetComponent<SpikeTile>();
    }

    /// <summary>A row of spike tiles from the position rightwards, on a timer or fired by a falling trigger.</summary>
    public static SpikeTile SpikeRow(Vector3 position, int tiles, bool onTimer)
    {
        var go = Make("SpikeRow", position);
        go.Draw("SpikeTile");
        go.AddComponent<Animator>();
        return go.Add<SpikeTile>(t =>
        {
            t.isParentTile = true; t._spikeTile = SpikeTilePrefab(); t.numberOfTiles = tiles;
            t.OnTimer = onTimer; t.SpikeTimmer = 0.5f; t.spikeFx = Clip("SpikeFx");
        });
    }

    /// <summary>A spiked wall, 3 wide and 2 high, that drops 4 units.</summary>
    public static SpikeWalls SpikeWall(Vector3 position)
    {
        var spike = Host.Prefab("WallSpike", go => { go.Draw("WallSpike"); go.Box(0.8f, 0.5f, true); go.Hurts(); });
        var wall = Make("SpikeWall", position);
        wall.Draw("SpikeWall", 3, 2);
        wall.Box(3, 2);
        wall.AddComponent<ProCamera2DShake>();
        return wall.Add<SpikeWalls>(w => { w.Spike = spike; w.SmashFx = Clip("SmashFx"); w.PositionToMoveTo = new Vector3(0, -4, 0); w.WaitTime = 0.5f; w.MasterSpeed = 8; });
    }

    /// <summary>A side spike under its parent, thrusting 2 units left.</summary>
    public static sideSpike SideSpike(Vector3 position)
    {
        var parent = Make("SideSpikeParent", position);
        parent.AddComponent<SideSpikeParent>();
        var go = Make("SideSpike", position, parent.transform);
        go.Draw("SideSpike", 1.5f, 0.5f);
        var box = go.Box(1.5f, 0.5f, true);
        go.Hurts();
        return go.Add<sideSpike>(s => { s.Trigger = box; s.PositionToMoveTo = new Vector3(2, 0, 0); s.CoolDown = 0.5f; s.DelayTime = 0.2f; s.ShakeFX = Clip("ShakeFx"); });
    }

    /// <summary>A crusher 3 wide that watches 8 units below it for the player; the trigger on its underside hurts.</summary>
    public static SmashBlock Crusher(Vector3 position)
    {
        var go = Make("SmashBlock", position);
        go.layer = EnemyLayer;
        go.Draw("SmashBlock", 3, 1);
        go.Box(3, 1);
        var spikes = Make("SmashBlockSpikes", position + new Vector3(0, -0.5f, 0), go.transform);
        spikes.Box(3, 0.5f, true);
        spikes.Hurts();
        go.AddComponent<Animator>();
        go.Add<Controller2D>(c => c.collisionMask = GroundMask);
        go.AddComponent<ProCamera2DShake>();
        return go.Add<SmashBlock>(s => { s.sightMask = PlayerMask; s.SmashFx = Clip("SmashFx"); });
    }

    /// <summary>A conveyor of tiles from the position rightwards; its trigger tells it the player is on it.</summary>
    public static RollingTiles Conveyor(Vector3 position, int tiles, RollingTiles.MoveDirection direction)
    {
        var child = Host.Prefab("RollingTile", go =>
        {
            go.layer = GroundLayer;
            go.Draw("RollingTile", 1, 0.5f);
            go.Box(1, 0.5f);
            go.AddComponent<Animator>();
        });
        var row = Make("RollingTiles", position);
        row.Add<BoxCollider2D>(b => { b.size = new Vector2(1, 1); b.offset = new Vector2(0, 0.5f); b.isTrigger = true; });
        var rolling = row.Add<RollingTiles>(r => { r.RollingChild = child; r.sizeOfPlatfrom = tiles; r.moveDirection = direction; });
        row.Add<PlayerTriggerEvent>(e => e.whileIn.AddListener(rolling.OnPlatfrom));
        return rolling;
    }

    /// <summary>A platform 3 wide moving its way at 2 units a second.</summary>
    public static RepeatingPlatforms MovingPlatform(Vector3 position, PlatfromMoveDirection direction)
    {
        var go = Solid("RepeatingPlatform", position, 3, 0.5f);
        return go.Add<RepeatingPlatforms>(p => { p.passengerMask = PlayerMask; p.moveDirection = direction; p.Speed = 2; });
    }

    /// <summary>A spawner sending platforms (2 wide) out its way from a pool.</summary>
    public static PlatformSpawner PlatformSpawner(Vector3 position, PlatformSpawner.MoveDirection direction, int platforms)
    {
        var platform = Host.Prefab("RepeatingPlatform", go =>
        {
            go.layer = GroundLayer;
            go.Draw("RepeatingPlatform", 2, 0.5f);
            go.Box(2, 0.5f);
            go.Add<RepeatingPlatforms>(p => { p.passengerMask = PlayerMask; p.Speed = 4; });
        });
        var spawner = Make("PlatformSpawner", position);
        return spawner.Add<PlatformSpawner>(s => { s.objectToSpawn = platform.GetComponent<RepeatingPlatforms>(); s.moveDirection = direction; s.NumberOfEnemies = platforms; s.spawnDelay = 1; });
    }

    public static MoveSmallSpikePlatform SmallSpikePlatform(Vector3 position)
    {
        var go = Solid("SmallSpikePlatform", position, 1.5f, 0.5f);
        return go.Add<MoveSmallSpikePlatform>(p => { p.passengerMask = PlayerMask; p.delay = 0.5f; });
    }

    /// <summary>A column of breakable tiles from the position upwards; each tile's blow clip ends by removing it.</summary>
    public static TileDestroy[] BreakableTiles(Vector3 position, int tiles)
    {
        var column = new TileDestroy[tiles];
        for (int i = 0; i < tiles; i++)
        {
            var go = Make("BreakableTile", position + new Vector3(0, i, 0));
            go.layer = GroundLayer;
            go.Draw("BreakableTile");
            go.Box(1.05f, 1.05f, true);
            go.AddComponent<Animator>();
            go.Add<ClipEvent>(c => { c.parameter = "blow"; c.message = "RemoveTile"; c.length = 0.7f; });
            column[i] = go.Add<TileDestroy>(t => { t.impactFx = Clip("ImpactFx"); t.smallFx = Clip("SmallFx"); t.PlaySound = true; });
        }
        return column;
    }

    /// <summary>A chain of links with a spinning saw on its end, turning about the position.</summary>
    public static OrbitSprite SpinningSaw(Vector3 position, int pieces)
    {
        var link = Host.Prefab("ChainLink", go => go.Draw("ChainLink", 0.5f, 0.5f));
        var saw = Host.Prefab("Saw", go =>
        {
            go.Draw("Saw", 1, 1);
            go.Box(1, 1, true);
            go.Hurts();
            go.AddComponent<Rotation>();
        });
        return Make("OrbitSprite", position).Add<OrbitSprite>(o => { o.ChainLink = link; o.Saw = saw; o.SizeOfRadius = pieces; o.speed = 100; });
    }
}
