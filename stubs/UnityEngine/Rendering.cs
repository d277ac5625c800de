// Stand-in for the Unity engine (not Unity's code): renderers, sprites, materials, the camera and its
// visibility messages, the animator's parameters, audio sources that record what they play, and particle
// systems, written for this build. Nothing is drawn and no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly string[] known = { "Sprites/Default", "Sprites/Diffuse", "Unlit/Texture", "Unlit/Color", "Standard", "UI/Default", "Hidden/Internal-Colored" };
        /// <summary>Host setting: more shader names that Shader.Find knows, as the project's shaders would be.</summary>
        public static readonly List<string> ProjectShaders = new List<string>();
        /// <summary>
        /// Each call builds a new Shader, so two finds of one name give objects that are not ==.
        /// Unity returns the same shader asset each time.
        /// </summary>
        public static Shader Find(string name) =>
            known.Contains(name) || ProjectShaders.Contains(name) ? new Shader { name = name } : null;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; name = source.name; floats = new Dictionary<string, float>(source.floats); colors = new Dictionary<string, Color>(source.colors); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string n, float v) => floats[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out var v) ? v : 0f;
        public void SetColor(string n, Color c) => colors[n] = c;
        public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : Color.white;
        public void SetInt(string n, int v) => floats[n] = v;
        /// <summary>
        /// Every material here claims _Color and _MainTex whatever its shader, where Unity answers
        /// by the shader's properties.
        /// </summary>
        public bool HasProperty(string n) => n == "_Color" || n == "_MainTex" || floats.ContainsKey(n) || colors.ContainsKey(n);
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = Enumerable.Repeat(Color.white, width * height).ToArray(); }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// No interpolation is done: this reads the nearest pixel, while Unity blends the four
        /// around the point.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void Apply() { }
    }

    /// <summary>Blank placeholder art: a sprite has a size and, for the touch filter, a texture.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        /// <summary>Host: a blank sprite of the given size in world units.</summary>
        public static Sprite Blank(string name, float width = 1, float height = 1)
        {
            var tex = new Texture2D(Math.Max(1, (int)(width * 16)), Math.Max(1, (int)(height * 16)));
            return new Sprite { name = name, texture = tex, rect = new Rect(0, 0, tex.width, tex.height), pixelsPerUnit = 16, pivot = new Vector2(tex.width / 2f, tex.height / 2f) };
        }
    }

    public class Renderer : Component
    {
        static readonly Dictionary<Renderer, bool> visible = new Dictionary<Renderer, bool>();
        [SerializeField] bool m_Enabled = true;
        Material ownMaterial;
        [SerializeField] Material m_SharedMaterial;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        /// <summary>The renderer's own material, made from the shared one on first use.</summary>
        public Material material
        {
            get => ownMaterial ??= m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material(Shader.Find("Sprites/Default"));
            set => ownMaterial = value;
        }
        public Material sharedMaterial { get => ownMaterial ?? m_SharedMaterial; set => m_SharedMaterial = value; }
        /// <summary>
        /// Renderers other than sprites get a zero-size box at their position, so visibility
        /// depends only on that point. Unity uses the mesh's bounds.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool isVisible => visible.TryGetValue(this, out bool v) && v;

        internal static void ResetVisibility() => visible.Clear();

        /// <summary>A renderer is visible while its bounds meet the main camera's view; changes send
        /// OnBecameVisible / OnBecameInvisible to the renderer's object.</summary>
        internal static void UpdateVisibility()
        {
            var cam = Camera.main;
            Bounds? view = cam != null ? cam.ViewBounds() : (Bounds?)null;
            foreach (var r in visible.Keys.Where(r => r.destroyed).ToList()) visible.Remove(r);
            foreach (var go in Host.Scene.ToArray())
                foreach (var r in go.components.OfType<Renderer>().ToArray())
                {
                    // Only Camera.main counts here, where Unity counts every camera that renders,
                    // the editor's scene view included.
                    bool now = !r.destroyed && r.m_Enabled && go.activeInHierarchy && view.HasValue && r.bounds.Intersects(view.Value);
                    bool before = r.isVisible;
                    if (now == before) continue;
                    visible[r] = now;
                    if (go.activeInHierarchy) go.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible");
                }
        }
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX, m_FlipY;
        [SerializeField] Vector2 m_Size = Vector2.one;
        [SerializeField] SpriteDrawMode m_DrawMode;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public bool flipX { get => m_FlipX; set => m_FlipX = value; }
        public bool flipY { get => m_FlipY; set => m_FlipY = value; }
        public SpriteDrawMode drawMode { get => m_DrawMode; set => m_DrawMode = value; }
        /// <summary>The drawn size in local units: the sprite's, or the set size in sliced and tiled modes.</summary>
        public Vector2 size
        {
            get => m_DrawMode == SpriteDrawMode.Simple && m_Sprite != null ? (Vector2)m_Sprite.bounds.size : m_Size;
            set => m_Size = value;
        }
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 sz = size;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(sz.x * s.x), Mathf.Abs(sz.y * s.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public int positionCount { get; set; }
        /// <summary>
        /// The position is not stored, so the line keeps no points.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] Color m_BackgroundColor = Color.black;
        [SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
        public Rect rect { get => m_Rect; set => m_Rect = value; }
        public float aspect => Screen.height == 0 ? 1 : Screen.width * m_Rect.width / (Screen.height * m_Rect.height);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>The active, enabled camera on an object tagged MainCamera.</summary>
        public static Camera main =>
            Host.Scene.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// The view is always orthographic, even when orthographic is false, while Unity uses a
        /// frustum for perspective cameras.
        /// </summary>
        internal Bounds ViewBounds() =>
            new Bounds(new Vector3(transform.position.x, transform.position.y, 0),
                new Vector3(orthographicSize * 2 * aspect, orthographicSize * 2, float.MaxValue / 4));

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var b = ViewBounds();
            return new Vector3((p.x - b.min.x) / b.size.x, (p.y - b.min.y) / b.size.y, p.z - transform.position.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var b = ViewBounds();
            return new Vector3(b.min.x + v.x * b.size.x, b.min.y + v.y * b.size.y, transform.position.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state == name;
    }

    /// <summary>Parameters are kept and readable; Play records the state. No animation runs, so no
    /// animation events fire: the host calls them as the clips would.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public string CurrentState { get; private set; } = "";
        public void SetInteger(string n, int v) => ints[n] = v;
        public int GetInteger(string n) => ints.TryGetValue(n, out var v) ? v : 0;
        public void SetBool(string n, bool v) => bools[n] = v;
        public bool GetBool(string n) => bools.TryGetValue(n, out var v) && v;
        public void SetFloat(string n, float v) => floats[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out var v) ? v : 0f;
        /// <summary>
        /// No state machine consumes triggers, so a set trigger stays set until ResetTrigger. Unity
        /// clears it when a transition uses it.
        /// </summary>
        public void SetTrigger(string n) => triggers.Add(n);
        public void ResetTrigger(string n) => triggers.Remove(n);
        public bool IsTriggerSet(string n) => triggers.Contains(n);
        /// <summary>
        /// Any name is accepted and the layer and normalizedTime arguments are ignored.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => CurrentState = stateName;
        /// <summary>
        /// The layer is ignored, and normalizedTime is always 0 because no time passes in a state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = CurrentState };
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        /// <summary>Host: a silent clip with a name and a length.</summary>
        public static AudioClip Create(string name, float length = 1f) => new AudioClip { name = name, length = length };
    }

    /// <summary>Plays nothing aloud; it keeps its state and records what it played so a test can read it.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        /// <summary>What this source played, in order (clips from Play and PlayOneShot).</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop or Pause, since no clip ever ends. Unity turns it false
        /// after the clip's length unless it loops.
        /// </summary>
        public void Play() { isPlaying = clip != null; isPaused = false; if (clip != null) Played.Add(clip); }
        public void Stop() { isPlaying = false; isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }
        /// <summary>
        /// Unlike Unity, a one-shot does not set isPlaying.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) Played.Add(c); }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int PlayCount { get; private set; }
        public void Play() { isPlaying = true; PlayCount++; }
        public void Play(bool withChildren) => Play();
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => Stop();
        public void Clear() { }
        public void Emit(int count) { PlayCount++; }
        /// <summary>
        /// Each read returns a fresh struct that writes nowhere, so setting startColor or loop is
        /// lost, and duration is fixed at 1. Unity's module writes through to the system.
        /// </summary>
        public MainModule main => new MainModule();
        public struct MainModule
        {
            public Color startColor { get; set; }
            public float duration => 1f;
            public bool loop { get; set; }
        }
    }
}
