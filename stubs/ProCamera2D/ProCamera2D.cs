// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D), written for this build: the camera
// component's shared instance and its vertical-follow switch. The camera follows nothing here.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance;

        public bool FollowVertical = true;

        void Awake()
        {
            Instance = this;
        }
    }
}
