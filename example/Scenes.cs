// The host's part of the game: each scene built in code as the scene files would hold it, the prefabs and
// resources they use, and the clips and sprites (blank placeholders) they point at.
using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10;
    public const int GroundMask = 1 << GroundLayer, PlayerMask = 1 << PlayerLayer;
    public static readonly string[] LevelNames = { "1", "2", "3", "4", "5", "6" };

    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    /// <summary>A silent placeholder clip, one per name.</summary>
    public static AudioClip Clip(string name)
    {
        if (!clips.TryGetValue(name, out var clip)) clips[name] = clip = AudioClip.Create(name, 2f);
        return clip;
    }

    /// <summary>A blank placeholder sprite, one per name.</summary>
    public static Sprite Art(string name, float width = 1, float height = 1)
    {
        string key = name + width + "x" + height;
        if (!sprites.TryGetValue(key, out var sprite)) sprites[key] = sprite = Sprite.Blank(name, width, height);
        return sprite;
    }

    /// <summary>Registers every scene in build order and the resources the scenes load.</summary>
    public static void RegisterAll()
    {
        LayerMask.UserLayers.Clear();
        LayerMask.UserLayers.AddRange(new[] { "Ground", "Player", "Enemy" });
        Host.RegisterScene("StartMenu", StartMenu);
        Host.RegisterScene("CutSceneManager", CutScene);
        foreach (var level in LevelNames) Host.RegisterScene(level, () => Level(level));
        Host.RegisterScene("Ending", Ending);
        Resources.Register("BetterSoundManager", Host.Prefab("BetterSoundManager", SoundManager));
    }

    // --- building blocks ---

    public static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        if (tag != null) go.tag = tag;
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> setup) where T : Component
    {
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
        go.layer = GroundLayer;
        go.Box(width, height);
        return go;
    }

    static Image UiImage(string name, Transform canvas, Color color, string tag = null)
    {
        var go = Make(name, Vector3.zero, canvas, tag);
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
            int level = i + 1;
            var button = UiButton(LevelNames[i], canvas, () => menu.LoadSceneZ(level)).gameObject;
            button.AddComponent<_2dxFX_Outline>();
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

    /// <summary>A level: its managers, pause controls and fade screen.</summary>
    public static void Level(string name)
    {
        Managers("Level" + name + "Music");
        Make("PauseManager", Vector3.zero).AddComponent<PauseManager>();
        Make("MainGameManager", Vector3.zero).AddComponent<MainGameManager>();
        Make("PoolManager", Vector3.zero).AddComponent<PoolManager>();
        Make("ReSpawnManager", Vector3.zero).AddComponent<ReSpawnManager>();

        var canvas = Make("Canvas", Vector3.zero).transform;
        var pauseButton = UiButton("PauseButton", canvas, () => { });
        pauseButton.gameObject.AddComponent<PauseButton>();
        var pauseMenu = Make("PauseMenu", new Vector3(0, Screen.height, 0), canvas);
        pauseMenu.AddComponent<RectTransform>();
        pauseMenu.Add<PauseMenu>(p => p.PauseImage = UiImage("PauseImage", canvas, Color.white));
        pauseMenu.SetActive(false);
        UiImage("FadeScreen", canvas, Color.clear);
    }
}
