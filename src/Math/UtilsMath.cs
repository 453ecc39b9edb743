/*
 * Gives integer-hashed noise in (-1, 1] and cosine interpolation, where x of 0, 0.5 and 1 yields
 * a, the midpoint and b.
 */
using UnityEngine;
using System;
namespace Math
{


    internal class UtilsMath
    {
        public static float rand(int seed, int x)
        {
            x = (x << 13) ^ x;
            return (1.0f - ((x * (x * x * seed + 3) + 1376312589) & 0x7fffffff) / 1073741824.0f);
        }

        public static float lerp(float a, float b, float x)
        {
            float angle = x * Mathf.PI;
            float weight = (1f - (float)System.Math.Cos(angle)) * 0.5f;
            return a * (1f - weight) + b * weight;
        }
    }

}
