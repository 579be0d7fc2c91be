// Stand-in for the Unity engine (not Unity): vectors, colours and the random and maths helpers
// that the game's scripts call.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plain value types and helpers with only the members the game scripts call.
    /// Quaternion.identity here is all zeros, while Unity's identity is (0, 0, 0, 1). The float
    /// Random.Range here never returns max, while Unity's float Range can return max.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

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

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        /// <summary>
        /// inDirection mirrored off inNormal: inDirection - 2 (inNormal . inDirection) inNormal. The
        /// normal is used as given, not made unit length.
        /// </summary>
        public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal)
        {
            float factor = -2f * (inNormal.x * inDirection.x + inNormal.y * inDirection.y + inNormal.z * inDirection.z);
            return new Vector3(factor * inNormal.x + inDirection.x, factor * inNormal.y + inDirection.y, factor * inNormal.z + inDirection.z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// From min up to max, max left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}
