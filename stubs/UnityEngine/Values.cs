/*
 * Stands in for the Unity engine's values and small services: vectors, rotation, maths, random
 * numbers, time, logging, quitting and the attributes the scripts carry.
 */
using System;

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

        public float this[int index] => index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!");

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt(Dot(a - b, a - b));
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        /// <summary>
        /// Turns a toward b by the fraction t of the angle between them, while the length goes
        /// linearly from a's to b's.
        /// </summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float lengthA = (float)Math.Sqrt(Dot(a, a));
            float lengthB = (float)Math.Sqrt(Dot(b, b));
            if (lengthA == 0 || lengthB == 0)
            {
                return Lerp(a, b, t);
            }
            Vector3 from = a * (1 / lengthA);
            Vector3 to = b * (1 / lengthB);
            float cos = Math.Clamp(Dot(from, to), -1f, 1f);
            Vector3 across = to - from * cos;
            float acrossLength = (float)Math.Sqrt(Dot(across, across));
            if (acrossLength < 1e-6f)
            {
                return Lerp(a, b, t);
            }
            float angle = (float)Math.Acos(cos) * t;
            Vector3 direction = from * (float)Math.Cos(angle) + across * ((float)Math.Sin(angle) / acrossLength);
            return direction * (lengthA + (lengthB - lengthA) * t);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This is all zeros here, unlike Unity's identity, whose w is 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// A whole number from min up to, but not including, max.
        /// </summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Application quit");
            Engine.quit = true;
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, unlike Unity, where AddComponent also adds the required
        /// component when it is missing.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
