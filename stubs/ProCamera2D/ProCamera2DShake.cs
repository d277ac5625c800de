// Stand-in for ProCamera2D's Shake extension, written for this build. As in the package, the
// shake moves the camera (Camera.main), whichever object the component sits on: for 0.3 s the
// camera gets a small decaying offset, then settles. Shakes running at once add up; moves made by
// other code during a shake are kept; with none, the camera ends exactly where it was.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : MonoBehaviour
    {
        const float Duration = 0.3f;
        const float Amplitude = 0.15f;

        static readonly List<ProCamera2DShake> shaking = new List<ProCamera2DShake>();
        static Transform target;
        static Vector3 restPosition;    // where the camera is without any offset
        static Vector3 shakenPosition;  // where the shakes last put it

        float timeLeft;
        Vector3 offset;

        /// <summary>
        /// Every preset shakes the same way. A call during this component's shake starts its time again.
        /// </summary>
        public void Shake(int presetIndex)
        {
            timeLeft = Duration;
            if (shaking.Contains(this))
                return;
            shaking.RemoveAll(s => s == null);
            if (shaking.Count == 0 || target == null)
            {
                target = Camera.main.transform;
                restPosition = target.localPosition;
                shakenPosition = restPosition;
            }
            shaking.Add(this);
            StartCoroutine(ShakeRoutine());
        }

        /// <summary>The offset the shakes have put on this transform (zero when they shake another).</summary>
        internal static Vector3 OffsetOn(Transform t) => t == target ? shakenPosition - restPosition : Vector3.zero;

        IEnumerator ShakeRoutine()
        {
            int frame = 0;
            while (timeLeft > 0f)
            {
                float strength = Amplitude * timeLeft / Duration;
                float sign = (frame % 2 == 0) ? 1f : -1f;
                offset = new Vector3(sign * strength, -sign * strength * .5f, 0f);
                Apply();
                frame++;
                yield return null;
                timeLeft -= Time.deltaTime;
            }
            shaking.Remove(this);
            offset = Vector3.zero;
            Apply();
        }

        void OnDisable()
        {
            // Deactivation stops the coroutine: take this shake's offset away now.
            if (shaking.Remove(this))
            {
                offset = Vector3.zero;
                Apply();
            }
        }

        static void Apply()
        {
            if (target == null)
                return;
            Vector3 now = target.localPosition;
            if (now.x != shakenPosition.x || now.y != shakenPosition.y || now.z != shakenPosition.z)
                restPosition += now - shakenPosition;
            if (shaking.Count == 0)
            {
                shakenPosition = restPosition;
            }
            else
            {
                Vector3 total = Vector3.zero;
                foreach (ProCamera2DShake s in shaking)
                    total += s.offset;
                shakenPosition = restPosition + total;
            }
            target.localPosition = shakenPosition;
        }
    }
}
