// Camera rooms, doors, room transitions and the camera scripts, in the example's multi-room level.
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using LetterboxCamera;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests : GameTest
{
    /// <summary>
    /// Both scenes are built in code; BossRushRooms passes true to the same builder.
    /// </summary>
    public RoomTests()
    {
        Host.RegisterScene("Rooms", () => Scenes.RoomsLevel());
        Host.RegisterScene("BossRushRooms", () => Scenes.RoomsLevel(true));
    }

    static Player Player => Find<Player>();
    static ProCamera2DRooms Rooms => Camera.main.GetComponent<ProCamera2DRooms>();
    static Rect Bounds => MainGameManager.instance.SpawnBounds;
    /// <summary>
    /// Looks an object up by name across both registries; Single throws if the name is missing or
    /// repeated.
    /// </summary>
    static GameObject Registered(string name) =>
        MainGameManager.instance.AllEnemies.Concat(MainGameManager.instance.AllPowerUpsPlatforms).Single(g => g.name == name);

    static void Hold(float axis) => Input.SetAxis("Horizontal", axis);

    [Fact]
    public void LevelStartWakesTheFirstRoomOnly_AndAnEnemyLeavingItTurnsBack()
    {
        Load("Rooms");
        // One frame lets the level start set the spawn bounds.
        Host.Step();
        // The first room spans x -10 to 10 and y -2 to 10, so the bounds box is centred at (-10 +
        // 10, -2 + 6) = (0, 4) with size 20 × 12.
        Assert.Equal(new Rect(-10, -2, 20, 12), MainGameManager.instance.SpawnBounds);
        var box = Find<CheckLevelBounds>().GetComponent<BoxCollider2D>().bounds;
        Assert.Equal(new Vector3(0, 4, 0), box.center);
        Assert.Equal(new Vector3(20, 12, 0), box.size);
        var slime = Registered("Slime0");
        // Only the first room's slime is awake; the rest stay inactive until their rooms are
        // entered.
        Assert.True(slime.activeSelf);
        Assert.False(Registered("Bat").activeSelf);
        Assert.False(Registered("SideSpikes").activeSelf);
        Assert.False(Registered("LeftSpikes").activeSelf);

        // The slime walks left out of the room and is sent AtWall, which turns it round.
        Assert.True(Host.RunUntil(() => slime.transform.localScale.x < 0, 3));
        // It turns just past the room's left edge at x -10, then walks back inside.
        Assert.InRange(slime.transform.position.x, -10.6f, -10.3f);
        Host.Run(0.5f);
        Assert.True(slime.transform.position.x > -10.3f);
        NoScriptErrors();
    }

    [Fact]
    public void DoorOpensForThePlayer_TurnsRoomSwitchingOnForASecond_AndClosesBehind()
    {
        Load("Rooms");
        var gate = GameObject.Find("Door").transform;
        Host.Run(1);
        // Room switching is off until the player reaches the door.
        Assert.False(Rooms.AutomaticRoomActivation);
        Hold(1);
        Assert.True(Host.RunUntil(() => Player.atDoor, 3));
        // At the door switching turns on and the door sound plays; half a second later the gate
        // has risen above 3.
        Assert.True(Rooms.AutomaticRoomActivation);
        Assert.Contains(BetterSoundManager.instance.effectsSource.Played, c => c.name == "DoorFx");
        Hold(0);
        Host.Run(0.5f);
        Assert.True(gate.position.y > 3);

        // After backing off, the gate is down at 1.5 within 1.1 s and switching is off again.
        Hold(-1);
        Assert.True(Host.RunUntil(() => !Player.atDoor, 1));
        Hold(0);
        Host.Run(1.1f);
        Assert.Equal(1.5f, gate.position.y, 1);
        Assert.False(Rooms.AutomaticRoomActivation);
        NoScriptErrors();
    }

    [Fact]
    public void BossRushDoorStaysShutWhileTheBossIsActive()
    {
        Load("BossRushRooms");
        Host.Run(1);
        // With the boss active the player is held before x 9.5, the gate stays at 1.5 and no door
        // sound plays.
        SavedGameData.instance.bossIsActive = true; // as a boss sets it when its fight begins
        Hold(1);
        Host.Run(3);
        Assert.True(Player.transform.position.x < 9.5f);
        Assert.False(Player.atDoor);
        Assert.Equal(1.5f, GameObject.Find("Door").transform.position.y);
        Assert.DoesNotContain(BetterSoundManager.instance.effectsSource.Played, c => c.name == "DoorFx");
        NoScriptErrors();
    }

    [Fact]
    public void RoomChangesWalkThroughTheDoor_DropIntoTheShaft_ClimbBack_AndTheBossRoomStopsSwitching()
    {
        Load("Rooms");
        Host.Run(1);
        // The player's private currentRoom field is read by reflection, so renaming it breaks this
        // test.
        var currentRoom = typeof(Player).GetField("currentRoom", BindingFlags.NonPublic | BindingFlags.Instance);

        // Walking through the door starts the change: the bounds move on and the player keeps walking
        // into room 1 whatever is held; when it ends the room's enemies wake.
        Hold(1);
        // Bounds x becomes 10, the room to the right.
        Assert.True(Host.RunUntil(() => Bounds.x == 10, 3));
        Assert.False(Registered("Bat").activeSelf);
        // Holding left during the change still carries the player over 1.5 units right in half a
        // second.
        Hold(-1);
        float x = Player.transform.position.x;
        Host.Run(0.5f);
        Assert.True(Player.transform.position.x > x + 1.5f);
        Assert.True(Host.RunUntil(() => Registered("Bat").activeSelf, 1));
        Assert.True(Registered("SideSpikes").activeSelf);
        // Once the enemies wake, input counts again: holding left now moves the player left.
        Host.Run(0.1f);
        x = Player.transform.position.x;
        Host.Run(0.2f);
        Assert.True(Player.transform.position.x < x);
        Assert.Equal(1, currentRoom.GetValue(Player));

        // Dropping into the shaft: the player hangs still until the change ends, then falls.
        Hold(1);
        // Bounds y becomes -14, the shaft below.
        Assert.True(Host.RunUntil(() => Bounds.y == -14, 5));
        Hold(0);
        Assert.True(Rooms.AutomaticRoomActivation);
        var hang = Player.transform.position;
        Host.Run(0.5f);
        // The position is unchanged through half a second of the change.
        Assert.Equal(hang, Player.transform.position);
        Assert.True(Host.RunUntil(() => Player.transform.position.y < -5f, 2));
        Host.Run(0.2f);
        Assert.Equal(2, currentRoom.GetValue(Player));
        Assert.False(Registered("LeftSpikes").activeSelf);

        // Climbing: a jump into room 1 carries the player on up at a steady speed.
        Input.SetButton("Jump", true);
        // Bounds return to y -2 as the jump carries the player into room 1.
        Assert.True(Host.RunUntil(() => Bounds.y == -2, 2));
        Input.SetButton("Jump", false);
        float y = Player.transform.position.y;
        Host.Run(0.5f);
        // With the jump released the player keeps rising, 2.5 to 2.9 units in half a second.
        Assert.InRange(Player.transform.position.y - y, 2.5f, 2.9f);
        Assert.True(Host.RunUntil(() => (int)currentRoom.GetValue(Player) == 1, 1));

        // Falling back, the shaft's door turns switching on; the boss room's DoorTrigger(3) turns it
        // off, and the drop changes no room.
        Assert.True(Host.RunUntil(() => Rooms.AutomaticRoomActivation, 2));
        // With switching off, the fall below -5 leaves the room index at 1 and the bounds at room
        // 1's rect.
        Player.DoorTrigger(3);
        Assert.False(Rooms.AutomaticRoomActivation);
        Assert.True(Host.RunUntil(() => Player.transform.position.y < -5f, 2));
        Host.Run(1);
        Assert.Equal(1, Rooms.CurrentRoomIndex);
        Assert.Equal(new Rect(10, -2, 20, 12), Bounds);
        NoScriptErrors();
    }

    [Fact]
    public void CameraTogglesVerticalFollow_KeepsItsSize_AndShakesBackToRest()
    {
        Load("Rooms");
        Host.Run(1);
        Hold(1);
        // Vertical follow turns off as the player walks right and back on after walking left
        // again.
        Assert.True(Host.RunUntil(() => !ProCamera2D.Instance.FollowVertical, 2));
        Host.RunUntil(() => Player.transform.position.x > 6, 1);
        Hold(-1);
        Assert.True(Host.RunUntil(() => ProCamera2D.Instance.FollowVertical, 2));
        Hold(0);

        // A changed orthographic size is set back to 5.76 on the next frame.
        Camera.main.orthographicSize = 4;
        Host.Step();
        Assert.Equal(5.76f, Camera.main.orthographicSize);

        var cam = Camera.main.transform;
        var rest = cam.position;
        // A shake moves the camera for a frame, and within half a second it is back exactly at
        // rest.
        GGCameraShaker.instance.ShakeMe();
        Host.Step();
        Assert.NotEqual(rest, cam.position);
        Host.Run(0.5f);
        Assert.Equal(rest, cam.position);
        NoScriptErrors();
    }

    /// <summary>
    /// Screen sizes of 16:9, about 2.17:1 and 4:3; only the widest turns the letterbox on and sets
    /// the canvas match to 0.5.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, 1.7f, 1.14f, false, 0f)]
    [InlineData(2436, 1125, 1.7f, 1.14f, true, 0.5f)]
    [InlineData(1024, 768, 2.3f, 1.54f, false, 0f)]
    public void AspectSetsMidgroundRoomZoomLetterboxAndUiMatch(int width, int height, float midY, float zoom, bool letterbox, float match)
    {
        // The screen size is set before the level loads so the scene's setup reads it.
        Screen.width = width;
        Screen.height = height;
        Load("Rooms");
        Assert.Equal(midY, GameObject.Find("midground").transform.position.y, 3);
        // Every room has zoom on with the scale for that aspect.
        Assert.All(Rooms.Rooms, r => { Assert.True(r.Zoom); Assert.Equal(zoom, r.ZoomScale); });
        Assert.Equal(letterbox, Resources.FindObjectsOfTypeAll<ForceCameraRatio>().Single().gameObject.activeSelf);
        Assert.Equal(match, GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
        NoScriptErrors();
    }
}
