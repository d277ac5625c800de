// Stand-in for ProCamera2D's MinMaxSlider inspector attribute, written for this build.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class MinMaxSliderAttribute : PropertyAttribute
    {
        public readonly float Min;
        public readonly float Max;

        public MinMaxSliderAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }
}
