// Stand-in for the LetterboxCamera package's ForceCameraRatio, written for this build: a component
// that SetAspect shows or hides; it draws no letterbox here.
using UnityEngine;

namespace LetterboxCamera
{
    public class ForceCameraRatio : MonoBehaviour
    {
    }
}
