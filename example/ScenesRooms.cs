// A level of several camera rooms with a door between two of them, what lives in the rooms, and the
// parts the level's camera and canvas carry (aspect, letterbox, size lock, shake, UI scaling).
using Com.LuisPedroFonseca.ProCamera2D;
using LetterboxCamera;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public const int DoorLayer = 11, DoorMask = 1 << DoorLayer;

    /// <summary>Room 0 (x -10..10, y -2..10) where the player starts, with a walking slime and a
    /// vertical-follow trigger; a door at x 10 into room 1 (x 10..30), with a bat and side spikes and a
    /// pit at its right end; room 2 below room 1 (y -14..-2), a shaft with nothing in it: the player
    /// drops into it and climbs out of it; room 3 left of room 0 with side spikes. With
    /// <paramref name="bossRush"/> the door is a boss-rush door.</summary>
    public static Player RoomsLevel(bool bossRush = false)
    {
        var player = LevelBase(bossRush ? "BossRush" : "Rooms", new Rect(-10, -2, 20, 12));
        var camera = GameObject.Find("Main Camera");
        var rooms = camera.GetComponent<ProCamera2DRooms>();
        rooms.Rooms.Add(new Room { Dimensions = new Rect(20, 4, 20, 12), ZoomScale = 1 });
        rooms.Rooms.Add(new Room { Dimensions = new Rect(20, -8, 20, 12), ZoomScale = 1 });
        rooms.Rooms.Add(new Room { Dimensions = new Rect(-20, 4, 20, 12), ZoomScale = 1 });
        // Room 2 is a shaft: the player drops into it (1) and climbs out of it (2).
        rooms.OnStartedTransition = (entered, previous) => RoomTransitionStarted(entered == 2 ? 1 : previous == 2 ? 2 : 0);
        Ground("Floor", new Vector3(7, -0.5f, 0), 38, 1);
        Ground("PitFloor", new Vector3(20, -6.5f, 0), 20, 1);
        Ground("Wall", new Vector3(30.5f, 1.5f, 0), 1, 17);

        DoorWithGate(new Vector3(10, 1.5f, 0), bossRush);
        // The shaft's mouth is a door too: the player's door check meeting it turns room switching on.
        Make("ShaftDoor", new Vector3(28, -1, 0)).Box(4, 2, true).gameObject.layer = DoorLayer;
        Make("DoorCheck", Vector3.zero, player.transform).Box(0.8f, 1.6f, true).gameObject
            .Add<DoorTrigger>(t => { t.myCam = rooms; t.collisionMask = DoorMask; });
        Make("YaxisTrigger", new Vector3(4, 1.5f, 0)).Box(1, 6, true).gameObject.AddComponent<YaxisTrigger>();

        var enemies = Make("Enemies", Vector3.zero).transform;
        Slime("Slime0", new Vector3(-6, 0.4f, 0), enemies);
        var bat = Make("Bat", new Vector3(20, 7, 0), enemies, "Enemy");
        bat.layer = EnemyLayer;
        bat.Box(0.8f, 0.6f, true);
        bat.Draw("Bat", 0.8f, 0.6f);
        bat.AddComponent<EnemyClass>();
        Make("SideSpikes", new Vector3(22, 0.5f, 0)).AddComponent<SideSpikeParent>();
        Make("LeftSpikes", new Vector3(-20, 0.5f, 0)).AddComponent<SideSpikeParent>();

        return player;
    }

    /// <summary>A door 3 high: its frame a trigger on the door layer, its gate a solid box on the ground
    /// layer that stops what walks into it until the door lifts it.</summary>
    static void DoorWithGate(Vector3 at, bool bossRush)
    {
        var door = Make("DoorFrame", at);
        door.layer = DoorLayer;
        door.Box(1, 3, true);
        var gate = Make("Door", at, door.transform);
        gate.layer = GroundLayer;
        gate.Box(0.5f, 3);
        gate.Draw("Door", 0.5f, 3);
        door.Add<Door>(d => { d._door = gate; d.OpenFx = Clip("DoorFx"); d.Speed = 6; d.BossRush = bossRush; });
    }

    /// <summary>The camera's room events as a level wires them, when a room transition starts: a
    /// shaft or boss room tells the player its direction (1 down, 2 up, 3 boss room), the player
    /// takes over and the bounds move on.</summary>
    static void RoomTransitionStarted(int direction = 0)
    {
        var player = Object.FindObjectOfType<Player>();
        if (direction > 0) player.DoorTrigger(direction);
        player.Transition();
        Object.FindObjectOfType<CheckLevelBounds>().MoveToNextRoom();
    }

    /// <summary>When the transition ends: the player gets control back and the room comes alive.</summary>
    static void RoomTransitionFinished()
    {
        Object.FindObjectOfType<Player>().TransitionFinished();
        Object.FindObjectOfType<CheckLevelBounds>().StartingRoom();
    }

    /// <summary>A green skull slime: it walks the way it faces and is hidden until its room is entered.</summary>
    static void Slime(string name, Vector3 position, Transform parent)
    {
        var go = Make(name, position, parent, "Enemy");
        go.layer = EnemyLayer;
        go.Box(0.8f, 0.8f, true);
        go.Draw("Slime", 0.8f, 0.8f);
        go.Add<Controller2D>(c => c.collisionMask = GroundMask);
        go.Add<GreenSkullSlime>(s => s.XaxisSpeed = 2);
        go.AddComponent<EnemyClass>();
    }

    /// <summary>What a level's camera carries besides following and rooms: the size lock, the aspect
    /// setting with its midground and letterbox, the shaker; the canvas scales by the screen.</summary>
    public static void CameraParts(GameObject camera)
    {
        camera.AddComponent<LockCamera>();
        camera.AddComponent<SetAspect>();
        camera.AddComponent<GGCameraShaker>();
        Make("midground", new Vector3(0, 2, 5)).Draw("Midground", 40, 6);
        Make("LetterboxCamera", Vector3.zero).AddComponent<ForceCameraRatio>();
        var canvas = GameObject.Find("Canvas");
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<IphoneXResize>();
    }
}
