// Stand-in for the ProCamera2D library: the inspector attribute that the scripts use.
using System;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public sealed class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float min, float max) { }
    }
}
