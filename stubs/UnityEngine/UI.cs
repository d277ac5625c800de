// Stand-in for the Unity engine (not Unity's code): Unity's UI and events, written for this build.
// Nothing is drawn; a press is the host invoking a button's onClick, wired as the scene wires it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>The rectangle in local space, around the pivot.</summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen-space UI: a screen point in the rectangle's local space (no camera needed).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // cam is ignored and true is always returned; Unity, given a camera, casts a ray
            // through it and returns false when the ray misses the rectangle's plane.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) =>
            rect.rect.Contains((Vector2)rect.InverseTransformPoint(screenPoint));
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public Material material { get => m_Material; set => m_Material = value; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>Tweens the alpha; kept plain: the value is set at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => m_Color.a = alpha;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] Type m_Type;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        /// <summary>
        /// Shares the sprite field here, so setting it replaces sprite; in Unity it is a separate
        /// override that leaves sprite unchanged.
        /// </summary>
        public Sprite overrideSprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public Type type { get => m_Type; set => m_Type = value; }
        public bool preserveAspect { get; set; }
        /// <summary>
        /// Empty here; Unity resizes the rect to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic { public Texture texture { get; set; } }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value; }
        public int fontSize { get; set; } = 14;
    }

    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic { get; set; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value, m_MinValue, m_MaxValue = 1f;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
        public float minValue { get => m_MinValue; set => m_MinValue = value; }
        public float maxValue { get => m_MaxValue; set => m_MaxValue = value; }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        /// <summary>Setting a new value (clamped to the range) fires onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>
    /// A plain property here; Unity's Toggle raises onValueChanged when isOn changes.
    /// </summary>
    public class Toggle : Selectable { public bool isOn { get; set; } }

    public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        [SerializeField] float m_MatchWidthOrHeight;
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }
}
