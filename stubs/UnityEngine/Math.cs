// Stand-in for the Unity engine (not the engine's code): the maths types that the game's scripts
// call. A rotation only keeps its Euler angles, since nothing is rendered.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public Vector3 normalized
        {
            get
            {
                float length = magnitude;
                return length > 1e-5f ? this * (1 / length) : zero;
            }
        }

        internal float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y + z * z); }
        }

        // degrees between two directions; 0 where either is zero.
        public static float Angle(Vector3 from, Vector3 to)
        {
            float lengths = from.magnitude * to.magnitude;
            if (lengths < 1e-15f) { return 0; }
            float cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
            return MathF.Acos(Math.Clamp(cos, -1f, 1f)) * 180f / MathF.PI;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            // Angles are kept as given, so Euler(0, 0, -90) reads back z = -90, where Unity would
            // give 270.
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min is above max, while Unity's Mathf.Clamp returns a value
        /// without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }
    }

    // hands on to System.Random.
    public static class Random
    {
        private static System.Random mRandom = new System.Random();

        public static int seed
        {
            set { mRandom = new System.Random(value); }
        }

        // excludes max.
        public static int Range(int min, int max)
        {
            return max <= min ? min : mRandom.Next(min, max);
        }

        // includes max.
        public static float Range(float min, float max)
        {
            return min + (max - min) * mRandom.Next(16777217) / 16777216f;
        }
    }
}
