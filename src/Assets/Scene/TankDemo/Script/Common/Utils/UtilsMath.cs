/*
 * Deterministic pseudo-random floats from a seed and an integer, plus cosine-eased blending
 * between two values.
 */
using System;

namespace Assets.Scene.TankDemo.Script.Common.Utils
{
    class UtilsMath
    {
        public static float rand(int seed, int x)
        {
            x = (x << 13) ^ x;
            // Products wrap on int overflow, and the 31-bit mask divided by 2^30 lies in [0, 2),
            // so the result falls in (-1, 1].
            return 1f - ((x * (x * x * seed + 3) + 1376312589) & 0x7fffffff) / 1073741824f /* 2^30 */;
        }

        public static float lerp(float a, float b, float x)
        {
            // cosine interpolation
            float f = (1f - (float)System.Math.Cos(x * (float)System.Math.PI)) * 0.5f;
            return a * (1 - f) + b * f;
        }
    }
}
