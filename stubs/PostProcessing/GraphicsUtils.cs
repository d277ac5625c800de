// Stand-in for Unity's Post-Processing Stack GraphicsUtils, written for this build: the Destroy
// that MaterialFactory calls.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(UnityEngine.Object obj)
        {
            if (obj != null)
            {
                if (Application.isPlaying)
                    UnityEngine.Object.Destroy(obj);
                else
                    UnityEngine.Object.DestroyImmediate(obj);
            }
        }
    }
}
