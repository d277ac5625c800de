// The host's part of the game: each scene built in code as the scene files would hold it, the prefabs and
// resources they use, and the clips and sprites (blank placeholders) they point at.
using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Layer numbers for ground, player and enemies; the masks below are built from the same
    /// numbers.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10;
    /// <summary>
    /// Each mask has the single bit of its layer set, so GroundMask is 1 &lt;&lt; 8 = 256, the
    /// value given to every Controller2D collision mask here.
    /// </summary>
    public const int GroundMask = 1 << GroundLayer, PlayerMask = 1 << PlayerLayer;
    /// <summary>
    /// These names serve as the level scene names and as the names of the menu's level buttons.
    /// </summary>
    public static readonly string[] LevelNames = { "1", "2", "3", "4", "5", "6" };

    /// <summary>
    /// Caches that make every request for the same name, or the same name and size, return the one
    /// shared object.
    /// </summary>
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    /// <summary>A silent placeholder clip, one per name.</summary>
    public static AudioClip Clip(string name)
    {
        // The clip is created on the first request for a name and reused afterwards, so two
        // components asking for "SmashFx" hold the same clip.
        if (!clips.TryGetValue(name, out var clip)) clips[name] = clip = AudioClip.Create(name, 2f);
        return clip;
    }

    /// <summary>A blank placeholder sprite, one per name.</summary>
    public static Sprite Art(string name, float width = 1, float height = 1)
    {
        // The size is part of the key, so Art("Player", 1, 2) is stored under "Player1x2" and a
        // sprite of another size with the same name is kept apart.
        string key = name + width + "x" + height;
        if (!sprites.TryGetValue(key, out var sprite)) sprites[key] = sprite = Sprite.Blank(name, width, height);
        return sprite;
    }

    /// <summary>Registers every scene in build order and the resources the scenes load.</summary>
    public static void RegisterAll()
    {
        // The user layer names are cleared first, so calling RegisterAll again does not add them a
        // second time.
        LayerMask.UserLayers.Clear();
        LayerMask.UserLayers.AddRange(new[] { "Ground", "Player", "Enemy" });
        Host.RegisterScene("StartMenu", StartMenu);
        Host.RegisterScene("CutSceneManager", CutScene);
        // The foreach variable is fresh on each pass, so each registered builder makes its own
        // level.
        foreach (var level in LevelNames) Host.RegisterScene(level, () => Level(level));
        Host.RegisterScene("Ending", Ending);
        Host.RegisterScene("BossRush", Bosses2.BossRush);
        // The sound manager is also registered as a resource under its name, built by the same
        // SoundManager method the scenes use.
        Resources.Register("BetterSoundManager", Host.Prefab("BetterSoundManager", SoundManager));
    }

    // --- building blocks ---

    public static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        // The parent is set before the position, and the position given is the world position, so
        // a child's local position only equals it when the parent sits at the origin.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        if (tag != null) go.tag = tag;
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> setup) where T : Component
    {
        // The setup runs on the new component before it is returned, so callers get it with its
        // fields already filled.
        var c = go.AddComponent<T>();
        setup(c);
        return c;
    }

    public static BoxCollider2D Box(this GameObject go, float width, float height, bool trigger = false) =>
        go.Add<BoxCollider2D>(b => { b.size = new Vector2(width, height); b.isTrigger = trigger; });

    public static SpriteRenderer Draw(this GameObject go, string art, float width = 1, float height = 1) =>
        go.Add<SpriteRenderer>(r => r.sprite = Art(art, width, height));

    /// <summary>A solid block of ground, centred on the position.</summary>
    public static GameObject Ground(string name, Vector3 center, float width, float height)
    {
        var go = Make(name, center);
        // Ground goes on the ground layer, which is the only layer GroundMask hits.
        go.layer = GroundLayer;
        go.Box(width, height);
        return go;
    }

    static Image UiImage(string name, Transform canvas, Color color, string tag = null)
    {
        var go = Make(name, Vector3.zero, canvas, tag);
        // Each UI element gets a RectTransform next to its Transform before its graphic is added.
        go.AddComponent<RectTransform>();
        return go.Add<Image>(i => i.color = color);
    }

    static Text UiText(string name, Transform canvas, string text)
    {
        var go = Make(name, Vector3.zero, canvas);
        go.AddComponent<RectTransform>();
        return go.Add<Text>(t => t.text = text);
    }

    static Button UiButton(string name, Transform canvas, UnityEngine.Events.UnityAction onClick)
    {
        var go = Make(name, Vector3.zero, canvas);
        go.AddComponent<RectTransform>();
        go.AddComponent<Image>();
        return go.Add<Button>(b => b.onClick.AddListener(onClick));
    }

    /// <summary>The sound manager: music, effects and looped effects on their own sources.</summary>
    static void SoundManager(GameObject go)
    {
        var manager = go.AddComponent<BetterSoundManager>();
        // Music and the looped effects repeat, while one-shot effects play on a source that does
        // not loop.
        manager.musicSource = go.Add<AudioSource>(s => s.loop = true);
        manager.effectsSource = go.AddComponent<AudioSource>();
        manager.effectsSourceLoop = go.Add<AudioSource>(s => s.loop = true);
    }

    /// <summary>The managers every scene starts with; the first copies are kept through scene loads.</summary>
    static void Managers(string music)
    {
        Make("SavedGameData", Vector3.zero).AddComponent<SavedGameData>();
        SoundManager(Make("BetterSoundManager", Vector3.zero));
        Make("MusicSource", Vector3.zero).Add<BetterMusicSource>(m => m.backgroundMusic = Clip(music));
    }

    // --- the scenes ---

    public static void StartMenu()
    {
        Managers("MenuMusic");
        Make("ReSpawnDestroyer", Vector3.zero).AddComponent<ReSpawnDestroyer>();
        Make("EventSystem", Vector3.zero).AddComponent<UIDontDestroy>();

        var canvas = Make("Canvas", Vector3.zero).transform;
        var menu = Make("LevelMenu", Vector3.zero, canvas).AddComponent<LevelMenu>();
        menu.LevelButtons = new GameObject[LevelNames.Length];
        for (int i = 0; i < LevelNames.Length; i++)
        {
            // i is shared by every pass of the for loop, so it is copied first: without the copy
            // each button would load level 7, the value i has once the loop ends.
            int level = i + 1;
            var button = UiButton(LevelNames[i], canvas, () => menu.LoadSceneZ(level)).gameObject;
            button.AddComponent<_2dxFX_Outline>();
            // The lock is a child named "Lock" on each button; whether it is active decides if
            // that level shows as open.
            UiImage("Lock", button.transform, Color.white);
            menu.LevelButtons[i] = button;
        }
        UiButton("BossRushButton", canvas, menu.LoadBossRush);
        UiButton("DeleteSaveButton", canvas, menu.DeleteSavedGame);

        var options = Make("Options", Vector3.zero, canvas).transform;
        foreach (var slider in new[] { "FXSlider", "MusicSlider" })
        {
            var go = Make(slider, Vector3.zero, options);
            go.AddComponent<RectTransform>();
            go.AddComponent<Slider>();
            go.Add<SliderController>(s => s.BleepFx = Clip("Bleep"));
        }
        var soundTest = Make("SoundTest", Vector3.zero, canvas).Add<SoundTest>(t =>
        {
            t.track1 = Clip("Track1"); t.track2 = Clip("Track2"); t.track3 = Clip("Track3");
            t.track4 = Clip("Track4"); t.track5 = Clip("Track5"); t.track6 = Clip("Track6");
        });
        Make("Kraino", Vector3.zero, canvas).Add<UIKraino>(k => k.boomFx = Clip("Boom"));
        MenuServices(canvas);
        // The fade screen starts fully clear, so the menu stays visible until a level is chosen.
        menu.FadeScreen = UiImage("FadeScreen", canvas, Color.clear);
    }

    public static void CutScene()
    {
        var canvas = Make("Canvas", Vector3.zero).transform;
        var fade = UiImage("FadeScreen", canvas, Color.clear);
        Make("CutScene", Vector3.zero).Add<LoadMainMenu>(l => l._image = fade);
    }

    public static void Ending()
    {
        var canvas = Make("Canvas", Vector3.zero).transform;
        var fade = UiImage("FadeScreen", canvas, Color.clear);
        Make("EndScene", Vector3.zero).Add<LoadMainMenu>(l => l._image = fade);
    }

    /// <summary>A level: the common parts, then a floor running right to a checkpoint, a music
    /// trigger and the end of the level.</summary>
    public static void Level(string name)
    {
        // The room spans x -10 to 60 and y -2 to 12.
        var level = LevelBase(name, new Rect(-10, -2, 70, 14));
        // The floor is centred at x 25 and 70 wide, so it covers x -10 to 60 with its top at y 0.
        Ground("Floor", new Vector3(25, -0.5f, 0), 70, 1);
        Make("CheckPoint", new Vector3(15, 1.5f, 0)).Add<BoxCollider2D>(b => { b.size = new Vector2(1, 3); b.isTrigger = true; })
            .gameObject.AddComponent<Animator>().gameObject.Add<checkPoint>(c => c.ActivateFx = Clip("CheckPointFx"));
        Make("MusicTrigger", new Vector3(25, 1.5f, 0)).Box(1, 6, true).gameObject
            .Add<BetterMusicTrigger>(t => t.backgroundMusic = Clip("Level" + name + "Part2Music"));
        // Only level "6" is marked as the final level.
        Make("LevelEnd", new Vector3(40, 1.5f, 0)).Box(2, 6, true).gameObject
            .Add<LevelComplete>(l => { l.fanFare = Clip("FanFare"); l.LevelName = name; l.FinalLevel = name == "6"; });
    }

    /// <summary>What every level holds: managers, the camera and its rooms (their change events wired to
    /// the player and the room bounds), the room bounds, the HUD,
    /// the ad and no-connection prompts, pause controls, and the player at its respawn point.
    /// <paramref name="room"/> is the one camera room (x, y its lower left corner).</summary>
    public static Player LevelBase(string name, Rect room)
    {
        LevelManagers(name);
        // The camera starts at the room's centre, for example (25, 5) for the room (-10, -2, 70,
        // 14), and at z -10.
        var camera = Make("Main Camera", new Vector3(room.center.x, room.center.y, -10), null, "MainCamera");
        camera.Add<Camera>(c => c.orthographicSize = 5.76f);
        camera.AddComponent<ProCamera2D>();
        camera.AddComponent<ProCamera2DShake>();
        camera.Add<ProCamera2DRooms>(r =>
        {
            // Room dimensions take the centre as x and y, so the room (-10, -2, 70, 14) is stored
            // as (25, 5, 70, 14).
            r.Rooms.Add(new Room { Dimensions = new Rect(room.center, room.size), ZoomScale = 1 });
            // Both transition events ignore the rooms passed to them.
            r.OnStartedTransition = (entered, previous) => RoomTransitionStarted();
            r.OnFinishedTransition = (entered, previous) => RoomTransitionFinished();
        });
        CameraParts(camera);
        // One RoomBounds object serves as both the camera bounds and the spawn bounds of the level
        // bounds check.
        var roomBounds = Make("RoomBounds", Vector3.zero).AddComponent<RoomBounds>();
        // Not tagged LevelBoarder: this trigger covers the whole room, and a projectile that meets a
        // LevelBoarder is taken away, so every thrown dagger or saw would go at once.
        Make("LevelBounds", Vector3.zero).Box(1, 1, true).gameObject
            .Add<CheckLevelBounds>(c => { c.proCamRoomBounds = roomBounds; c.roomSpawnBounds = roomBounds; });

        // The canvas found by name is the one LevelManagers has just made, so LevelManagers must
        // run before this line.
        var canvas = GameObject.Find("Canvas").transform;
        UiImage("LifeBarFill", canvas, Color.red, "LifeBarFill");
        UiImage("CurrentSubWeapon", canvas, Color.white);
        UiText("AmmoCount", canvas, "0");
        UiText("LivesText", canvas, "3");
        Make("HitEffectSprite", Vector3.zero).Draw("HitEffect");
        Make("HitSparks", Vector3.zero).AddComponent<ParticleSystem>();

        var ads = UiImage("UnityAds", canvas, Color.black);
        // The ad image starts disabled.
        ads.enabled = false;
        var unityAds = ads.gameObject.AddComponent<UnityAds>();
        var noConnection = Make("NoConnectionFound", new Vector3(0, 2000, 0), canvas).AddComponent<NoConnectionFound>();
        UiButton("OkButton", noConnection.transform, noConnection.OkButonPressed);
        var extraLife = Make("ExtraLifeAd", new Vector3(0, 2000, 0), canvas).AddComponent<ExtraLifeAd>();
        UiButton("YesButton", extraLife.transform, () =>
        {
            extraLife.YesWasPressed();
            unityAds.WatchAdDuringGame();
            extraLife.gameObject.SetActive(false);
        });
        UiButton("NoButton", extraLife.transform, () => { extraLife.NoWasPressed(); extraLife.gameObject.SetActive(false); });

        // The attack box wakes before the player hides it, so it finds the hit effects and hides them.
        var attack = Make("AttackTrigger", new Vector3(0.9f, 0, 0), null, "AttackTrigger");
        attack.Box(1.2f, 1.4f, true).gameObject.AddComponent<AttackTrigger>();
        // The attack box was made without a parent at (0.9, 0); because it is reparented with
        // worldPositionStays false, that offset becomes its local position in front of the player.
        var player = Make("Player", Vector3.zero, null, "Player");
        attack.transform.SetParent(player.transform, false);
        player.layer = PlayerLayer;
        player.Box(0.8f, 1.6f);
        // The player collides only with ground-layer colliders.
        player.Add<Controller2D>(c => c.collisionMask = GroundMask);
        player.Draw("Player", 1, 2);
        player.AddComponent<Animator>();
        // The player is still at the origin here, so the fire point's world position (0.6, 0.3) is
        // also its offset from the player.
        Make("PlayerFirePoint", new Vector3(0.6f, 0.3f, 0), player.transform);
        // The camera follows the player as its target.
        camera.GetComponent<ProCamera2D>().CameraTargets.Add(player.transform);
        return player.Add<Player>(p =>
        {
            p.AxeFX = Clip("AxeFx"); p.jumpFx = Clip("JumpFx"); p.landFx = Clip("LandFx"); p.attackFx = Clip("AttackFx");
            p.hurtFx = Clip("HurtFx"); p.deadFx = Clip("DeadFx");
            p.subWeaponList = SubWeapons();
        });
    }

    /// <summary>
    /// Cached prefabs shared by every level, so they are not built again on each load.
    /// </summary>
    static GameObject[] subWeapons;
    /// <summary>The four thrown sub-weapons, in the order the player's list holds them: the axe, the
    /// dagger, the saw and the fire shield.</summary>
    static GameObject[] SubWeapons()
    {
        // The cache is reused only while its first prefab is still there; if it reads as null, as
        // a destroyed Unity object does, all four are built again.
        if (subWeapons != null && subWeapons[0] != null) return subWeapons;
        var axe = Host.Prefab("AxeParent", go =>
        {
            go.Box(0.6f, 0.6f, true);
            Make("AxeSprite", Vector3.zero, go.transform).Draw("Axe", 0.6f, 0.6f);
            go.AddComponent<AxeMovment>();
        });
        var dagger = Host.Prefab("PlayerFireBall", go =>
        {
            go.Box(0.6f, 0.3f, true);
            go.Draw("Dagger", 0.6f, 0.3f);
            go.AddComponent<Animator>();
            go.Add<PlayerFireBall>(f => { f.fireBallFx = Clip("FireBallFx"); f.ThrowPower = 12; });
        });
        var saw = Host.Prefab("PlayerSawParent", go =>
        {
            go.Box(0.5f, 0.5f, true);
            Make("SawSprite", Vector3.zero, go.transform).Draw("Saw", 0.5f, 0.5f);
            go.Add<PlayerSaw>(s => { s.sawFx = Clip("SawFx"); s.collisionMask = GroundMask; });
        });
        var shield = Host.Prefab("BoomerRang", go =>
        {
            go.Box(0.5f, 0.5f, true);
            go.Draw("FireShield", 0.5f, 0.5f);
            go.AddComponent<Animator>();
            go.Add<BoomerRang>(b => b.fireFx = Clip("FireShieldFx"));
        });
        // The array order (axe, dagger, saw, fire shield) is the order of the player's list, so
        // changing it changes which index gives which weapon.
        return subWeapons = new[] { axe, dagger, saw, shield };
    }

    /// <summary>A level's managers, pause controls and fade screen.</summary>
    static void LevelManagers(string name)
    {
        // Music clips are named per level, for example "Level1Music" for level "1".
        Managers("Level" + name + "Music");
        Make("PauseManager", Vector3.zero).AddComponent<PauseManager>();
        Make("MainGameManager", Vector3.zero).AddComponent<MainGameManager>();
        Make("PoolManager", Vector3.zero).AddComponent<PoolManager>();
        Make("ReSpawnManager", Vector3.zero).AddComponent<ReSpawnManager>();

        var canvas = Make("Canvas", Vector3.zero).transform;
        // The button's own click listener is empty; a PauseButton component is added to the same
        // object.
        var pauseButton = UiButton("PauseButton", canvas, () => { });
        pauseButton.gameObject.AddComponent<PauseButton>();
        // The pause menu is placed at the screen's height and is inactive until something shows
        // it.
        var pauseMenu = Make("PauseMenu", new Vector3(0, Screen.height, 0), canvas);
        pauseMenu.AddComponent<RectTransform>();
        pauseMenu.Add<PauseMenu>(p => p.PauseImage = UiImage("PauseImage", canvas, Color.white));
        pauseMenu.SetActive(false);
        // Each level gets a clear fade screen, made after the pause controls on the same canvas.
        UiImage("FadeScreen", canvas, Color.clear);
    }
}
