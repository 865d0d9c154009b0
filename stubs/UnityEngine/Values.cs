// Stand-in for the Unity engine (not Unity's code): values, time, input and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3();

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public struct Quaternion
    {
        // In degrees, each between 0 and 360.
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        private static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;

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
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    // The host sets what is held; a button is down on the first step it is held, up on the first after.
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>();

        public static void SetAxis(string axis, float value) => axes[axis] = value;

        public static void SetButtons(params string[] buttons) => held = new HashSet<string>(buttons);

        /// <summary>
        /// Returns the set value at once; Unity's keyboard Horizontal axis ramps toward the pressed
        /// value over several frames.
        /// </summary>
        public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);

        public static bool GetButton(string button) => held.Contains(button);

        public static bool GetButtonDown(string button) => held.Contains(button) && !previous.Contains(button);

        public static bool GetButtonUp(string button) => !held.Contains(button) && previous.Contains(button);

        internal static void Reset()
        {
            axes.Clear();
            held = previous = new HashSet<string>();
        }
    }
}
