// Stand-in for UnityEngine.Mathf and UnityEngine.Random: plain math.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float) Math.PI;
        public const float Rad2Deg = 180f / PI;
        public const float Deg2Rad = PI / 180f;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Abs(float v) => Math.Abs(v);
        public static int Abs(int v) => Math.Abs(v);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Sqrt(float v) => (float) Math.Sqrt(v);
        public static float Pow(float a, float b) => (float) Math.Pow(a, b);
        public static float Sin(float v) => (float) Math.Sin(v);
        public static float Cos(float v) => (float) Math.Cos(v);
        public static float Atan2(float y, float x) => (float) Math.Atan2(y, x);
        public static int RoundToInt(float v) => (int) Math.Round(v);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        // max exclusive for ints, inclusive for floats, as in Unity
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// NextDouble is always below 1, so this never returns max itself, and value below never
        /// returns 1, although Unity's float Range and Random.value can both return the upper
        /// bound.
        /// </summary>
        public static float Range(float min, float max) => min + (float) random.NextDouble() * (max - min);
        public static float value => (float) random.NextDouble();
    }
}
