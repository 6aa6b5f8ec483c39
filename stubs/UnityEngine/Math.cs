// Stand-in for Unity's value types and math helpers: Vector2, Vector3, Quaternion, Color, Mathf
// and Random (int max exclusive, float max inclusive; InitState seeds it).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Quaternion here has no components, so every rotation passed to the stubs carries nothing;
    /// Unity's identity is the unit quaternion (0, 0, 0, 1).
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 gap = target - current;
            float distance = (float)Math.Sqrt(gap.x * gap.x + gap.y * gap.y + gap.z * gap.z);
            if (distance <= maxDistanceDelta || distance == 0f) return target;
            return current + gap * (maxDistanceDelta / distance);
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        /// <summary>
        /// An empty argument list throws at values[0] in this stub, while Unity's Mathf.Min returns
        /// 0 for no values.
        /// </summary>
        public static float Min(params float[] values) { float m = values[0]; foreach (float v in values) m = Math.Min(m, v); return m; }
        public static float Lerp(float a, float b, float t) { t = Math.Clamp(t, 0f, 1f); return a + (b - a) * t; }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so this stub never returns maxInclusive itself, while
            // Unity's float Range can return it.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
