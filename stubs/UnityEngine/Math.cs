// Stand-in for the game engine's math types (UnityEngine.Vector2/3, Quaternion, Color, Color32,
// Rect, RectOffset, Mathf, Random, AnimationCurve/Keyframe): plain value arithmetic.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Rotation by z, then x, then y degrees (the engine's order).</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Mathf.Deg2Rad * 0.5, hy = y * Mathf.Deg2Rad * 0.5, hz = z * Mathf.Deg2Rad * 0.5;
            Quaternion qx = new Quaternion((float)Math.Sin(hx), 0, 0, (float)Math.Cos(hx));
            Quaternion qy = new Quaternion(0, (float)Math.Sin(hy), 0, (float)Math.Cos(hy));
            Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        /// <summary>Euler angles in degrees, each in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                double m00 = 1 - 2 * (y * y + z * z), m01 = 2 * (x * y - w * z), m02 = 2 * (x * z + w * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m12 = 2 * (y * z - w * x);
                double m22 = 1 - 2 * (x * x + y * y);
                double sx = Math.Max(-1.0, Math.Min(1.0, -m12));
                double ex = Math.Asin(sx), ey, ez;
                if (Math.Abs(sx) < 0.9999995)
                {
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    ez = 0;
                    ey = sx > 0 ? Math.Atan2(m01, m00) : Math.Atan2(-m01, m00);
                }
                return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
            }
            set { this = Euler(value); }
        }

        private static float Wrap360(double radians)
        {
            double d = radians * Mathf.Rad2Deg % 360.0;
            if (d < 0) d += 360.0;
            if (d >= 359.99995) d = 0;
            return (float)d;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
            float tx = 2 * (q.y * v.z - q.z * v.y);
            float ty = 2 * (q.z * v.x - q.x * v.z);
            float tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }

        public Rect(float x, float y, float width, float height) : this()
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;

        public RectOffset() { }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        /// <summary>Rounds halves to even, as the engine does.</summary>
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>An int in [min, max): the upper bound is excluded.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            lock (s_random) return s_random.Next(min, max);
        }

        /// <summary>A float in [min, max], both bounds included.</summary>
        public static float Range(float min, float max)
        {
            double d;
            lock (s_random) d = s_random.NextDouble();
            return (float)(min + (max - min) * d);
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>A curve through its keys, straight lines between them, flat outside them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_keys.Clone(); }
            set
            {
                m_keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_keys, (p, q) => p.time.CompareTo(q.time));
            }
        }

        public int length { get { return m_keys.Length; } }

        /// <summary>
        /// Unlike Unity, which eases between keys by their tangents (flat for a Keyframe made from
        /// time and value only), this joins keys with straight lines: for keys (0,0) and (1,1),
        /// time 0.25 gives p=(0,0), q=(1,1), span 1, so 0.25.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_keys.Length == 0) return 0;
            if (time <= m_keys[0].time) return m_keys[0].value;
            for (int i = 1; i < m_keys.Length; i++)
            {
                Keyframe p = m_keys[i - 1], q = m_keys[i];
                if (time <= q.time)
                {
                    float span = q.time - p.time;
                    return span <= 0 ? q.value : p.value + (q.value - p.value) * (time - p.time) / span;
                }
            }
            return m_keys[m_keys.Length - 1].value;
        }
    }
}
