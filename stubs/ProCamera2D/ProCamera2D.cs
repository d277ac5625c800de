// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D), written for this build: the camera
// component's shared instance, its targets and their midpoint, and its vertical-follow switch. After
// the frame's moves it centres the camera on its targets: always on x, and on y while FollowVertical
// is set; a running shake's offset stays on top.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance;

        public bool FollowVertical = true;
        public List<Transform> CameraTargets = new List<Transform>();

        /// <summary>The middle of the targets' positions (there must be one at least).</summary>
        public Vector3 TargetsMidPoint
        {
            get
            {
                Vector3 sum = Vector3.zero;
                foreach (Transform t in CameraTargets)
                    sum += t.position;
                return sum / CameraTargets.Count;
            }
        }

        void Awake()
        {
            Instance = this;
        }

        void LateUpdate()
        {
            if (CameraTargets.Count == 0)
                return;
            Vector3 center = TargetsMidPoint;
            Vector3 shake = ProCamera2DShake.OffsetOn(transform);
            Vector3 rest = transform.position - shake;
            transform.position = new Vector3(center.x, FollowVertical ? center.y : rest.y, rest.z) + shake;
        }
    }
}
