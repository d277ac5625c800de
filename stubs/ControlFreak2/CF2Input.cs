// Stand-in for Control Freak 2's CF2Input, written for this build: each call forwards to
// UnityEngine.Input (no touch controls).
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetButtonDown(string buttonName)
        {
            return Input.GetButtonDown(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return Input.GetButtonUp(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Input.GetKeyUp(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            return Input.GetAxisRaw(axisName);
        }
    }
}
