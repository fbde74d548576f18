// Stand-in for the Unity engine (UnityEngine): Mathf and Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Asin(float f) { return (float)Math.Asin(f); }
        public static float Acos(float f) { return (float)Math.Acos(f); }
        public static float Atan(float f) { return (float)Math.Atan(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Exp(float p) { return (float)Math.Exp(p); }
        public static float Log(float f) { return (float)Math.Log(f); }
        public static float Log10(float f) { return (float)Math.Log10(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Min(params float[] v) { float m = v.Length > 0 ? v[0] : 0; foreach (float f in v) if (f < m) m = f; return m; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(params float[] v) { float m = v.Length > 0 ? v[0] : 0; foreach (float f in v) if (f > m) m = f; return m; }
        public static float Sign(float f) { return f >= 0 ? 1f : -1f; }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8);
        }

        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
        public static float InverseLerp(float a, float b, float v) { return a != b ? Clamp01((v - a) / (b - a)) : 0f; }
        public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }
        public static float MoveTowards(float cur, float target, float maxDelta)
        {
            return Math.Abs(target - cur) <= maxDelta ? target : cur + Sign(target - cur) * maxDelta;
        }
        public static float MoveTowardsAngle(float cur, float target, float maxDelta)
        {
            float d = DeltaAngle(cur, target);
            return -maxDelta < d && d < maxDelta ? target : MoveTowards(cur, cur + d, maxDelta);
        }
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t); t = -2f * t * t * t + 3f * t * t; return to * t + from * (1f - t);
        }
        /// <summary>Wraps t into [0, length).</summary>
        public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0, length); }
        public static float PingPong(float t, float length) { t = Repeat(t, length * 2f); return length - Math.Abs(t - length); }
        /// <summary>Shortest signed difference in degrees, -180..180.</summary>
        public static float DeltaAngle(float cur, float target)
        {
            float d = Repeat(target - cur, 360f); if (d > 180f) d -= 360f; return d;
        }

        public static float SmoothDamp(float cur, float target, ref float vel, float smoothTime)
        {
            return SmoothDamp(cur, target, ref vel, smoothTime, Infinity, Time.deltaTime);
        }
        public static float SmoothDamp(float cur, float target, ref float vel, float smoothTime, float maxSpeed)
        {
            return SmoothDamp(cur, target, ref vel, smoothTime, maxSpeed, Time.deltaTime);
        }
        // Critically damped spring; never overshoots the target.
        public static float SmoothDamp(float cur, float target, ref float vel, float smoothTime, float maxSpeed, float dt)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime, x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float maxChange = maxSpeed * smoothTime;
            float change = Clamp(cur - target, -maxChange, maxChange);
            float goal = target; target = cur - change;
            float temp = (vel + omega * change) * dt;
            vel = (vel - omega * temp) * exp;
            float result = target + (change + temp) * exp;
            if (goal - cur > 0f == result > goal)
            {
                result = goal; vel = dt > 0 ? (result - goal) / dt : 0;
            }
            return result;
        }
        public static float SmoothDampAngle(float cur, float target, ref float vel, float smoothTime)
        {
            return SmoothDampAngle(cur, target, ref vel, smoothTime, Infinity, Time.deltaTime);
        }
        public static float SmoothDampAngle(float cur, float target, ref float vel, float smoothTime, float maxSpeed, float dt)
        {
            return SmoothDamp(cur, cur + DeltaAngle(cur, target), ref vel, smoothTime, maxSpeed, dt);
        }
    }

    /// <summary>Seeded random numbers (a System.Random inside).</summary>
    public static class Random
    {
        static int s_seed = Environment.TickCount;
        static System.Random s_rng = new System.Random(s_seed);

        public static void InitState(int seed) { s_seed = seed; s_rng = new System.Random(seed); }
        public static int seed { get { return s_seed; } set { InitState(value); } }

        /// <summary>Float in [0, 1].</summary>
        public static float value { get { return (float)(s_rng.Next(0, 16777217) / 16777216.0); } }
        /// <summary>Int in [min, max) (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
        /// <summary>Float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static Vector2 insideUnitCircle
        {
            get { double a = s_rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(s_rng.NextDouble()); return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a))); }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = s_rng.NextDouble() * 2 - 1, a = s_rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z);
            }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(s_rng.NextDouble(), 1.0 / 3); } }
    }
}
