// Stand-in for the Unity engine (UnityEngine): Mathf and Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Atan(float f) { return (float)Math.Atan(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Sign(float f) { return f >= 0 ? 1f : -1f; }
        public static float Floor(float f) { return (float)Math.Floor(f); }

        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }
        public static float MoveTowards(float cur, float target, float maxDelta)
        {
            return Math.Abs(target - cur) <= maxDelta ? target : cur + Sign(target - cur) * maxDelta;
        }
        /// <summary>Wraps t into [0, length).</summary>
        public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0, length); }
        /// <summary>Shortest signed difference in degrees, -180..180.</summary>
        public static float DeltaAngle(float cur, float target)
        {
            float d = Repeat(target - cur, 360f); if (d > 180f) d -= 360f; return d;
        }
    }

    /// <summary>Seeded random numbers (a System.Random inside).</summary>
    public static class Random
    {
        static int s_seed = Environment.TickCount;
        static System.Random s_rng = new System.Random(s_seed);

        /// <summary>
        /// A seed repeats the same sequence here, but the numbers come from System.Random, so they
        /// differ from those Unity's own generator gives for that seed.
        /// </summary>
        public static void InitState(int seed) { s_seed = seed; s_rng = new System.Random(seed); }

        /// <summary>Float in [0, 1].</summary>
        public static float value { get { return (float)(s_rng.Next(0, 16777217) / 16777216.0); } }
        /// <summary>Int in [min, max) (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
        /// <summary>Float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
