/*
 * Lets a UI Image take clicks only where its sprite is visible. Unity's raycaster calls
 * IsRaycastLocationValid, which maps the screen point into the rect and samples the texture's
 * alpha there.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
    private RectTransform rectTransform;
    private Image image;

    // Use this for initialization
    void Awake()
    {
        rectTransform = transform as RectTransform;
        image = GetComponent<Image>();
    }

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        Vector2 localMousePosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle (
                rectTransform, screenPoint, eventCamera, out localMousePosition
        );

        // Moves the origin to the rect's bottom-left corner and then divides by its size, so x 50
        // in a 200-wide rect becomes 0.25.
        Vector2 normalizeLocalPosition = localMousePosition - rectTransform.rect.min;
        normalizeLocalPosition.x /= rectTransform.rect.width;
        normalizeLocalPosition.y /= rectTransform.rect.height;

        Texture2D tex = image.sprite.texture;
        Color color = tex.GetPixel(
            (int)(normalizeLocalPosition.x * tex.width),
            (int)(normalizeLocalPosition.y * tex.height)
        );
        // Alpha at or below 0.01 counts as transparent, so the click passes through.
        return color.a > 0.01f;
    }

}
