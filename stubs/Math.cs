// A plain stand-in for Unity's math types: only the members the game calls.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Only an exactly zero vector gives zero here; Unity also returns zero for vectors shorter
        /// than about 1e-5.
        /// </summary>
        public Vector3 normalized => magnitude == 0 ? zero : this * (1 / magnitude);

        public void Normalize() => this = normalized;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Numerics.Vector3(Vector3 v) => new Numerics.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b) => new Vector3(a.x - b.x, a.y - b.y, 0).magnitude;
    }

    public struct Quaternion
    {
        internal Numerics.Quaternion value;

        public static Quaternion identity => new Quaternion { value = Numerics.Quaternion.Identity };

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * new Vector3(0, 0, 1), up = this * Vector3.up, right = this * Vector3.right;
                return new Vector3(Degrees(Math.Asin(Math.Clamp(-forward.y, -1, 1))), Degrees(Math.Atan2(forward.x, forward.z)), Degrees(Math.Atan2(right.y, up.y)));
            }
        }

        public static Quaternion Euler(Vector3 euler) => new Quaternion { value = Numerics.Quaternion.CreateFromYawPitchRoll(euler.y / Mathf.Rad2Deg, euler.x / Mathf.Rad2Deg, euler.z / Mathf.Rad2Deg) };
        internal Quaternion Inverse() => new Quaternion { value = Numerics.Quaternion.Inverse(value) };
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { value = a.value * b.value };
        public static Vector3 operator *(Quaternion q, Vector3 v) => Numerics.Vector3.Transform(v, q.value);
        private static float Degrees(double radians) => (float)(radians * Mathf.Rad2Deg + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);

        public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
        {
            V = Math.Max(rgbColor.r, Math.Max(rgbColor.g, rgbColor.b));
            var delta = V - Math.Min(rgbColor.r, Math.Min(rgbColor.g, rgbColor.b));
            S = V == 0 ? 0 : delta / V;
            if (delta == 0)
                H = 0;
            else if (V == rgbColor.r)
                H = (rgbColor.g - rgbColor.b) / delta / 6;
            else if (V == rgbColor.g)
                H = ((rgbColor.b - rgbColor.r) / delta + 2) / 6;
            else
                H = ((rgbColor.r - rgbColor.g) / delta + 4) / 6;
            if (H < 0)
                H += 1;
        }

        public static Color HSVToRGB(float H, float S, float V)
        {
            float Channel(float n)
            {
                var k = (n + H * 6) % 6;
                return V - V * S * Mathf.Clamp(Math.Min(k, 4 - k), 0, 1);
            }
            return new Color(Channel(5), Channel(3), Channel(1));
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }
}
