// Stand-in for the 2DxFX outline effect, written for this build: it keeps the outline colour that
// LevelMenu sets; nothing is drawn.
using UnityEngine;

public class _2dxFX_Outline : MonoBehaviour
{
    public Color _ColorX = new Color(1f, 1f, 1f, 1f);
}
