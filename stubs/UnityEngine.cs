// A plain stand-in of the Unity engine: only the members this project calls, and RunFrame, which runs a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Unity delays destruction until the end of the frame and also accepts GameObjects. This
        /// stub removes the component at once and casts to Component, so passing a GameObject
        /// throws InvalidCastException.
        /// </summary>
        public static void Destroy(Object obj) => ((Component)obj).gameObject.Components.Remove((Component)obj);
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        /// <summary>
        /// includeInactive is passed down but never read; this stub has no inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Components.OfType<T>().Concat(transform.Children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

        /// <summary>Stand-in only: runs one frame.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in all.SelectMany(o => o.Components.OfType<MonoBehaviour>()).Where(behaviour => behaviour.enabled).ToArray())
            {
                behaviour.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> Children = new List<Transform>();

        /// <summary>
        /// Unlike Unity, this does not take the child out of an earlier parent's list, so the child
        /// is never removed from any earlier parent.
        /// </summary>
        public void SetParent(Transform parent) => parent.Children.Add(this);
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds bounds;
        public Material material = new Material();
    }

    public class Material
    {
        public Color color;
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) => (this.center, this.size) = (center, size);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : this;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 offset = target - current;
            return offset.magnitude <= maxDistanceDelta ? target : current + offset.normalized * maxDistanceDelta;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public static Color clear => new Color(0, 0, 0, 0);
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
        public static Color Lerp(Color a, Color b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        static byte Byte(float f) => (byte)MathF.Round(Math.Clamp(f, 0f, 1f) * 255);
        public static implicit operator Color32(Color c) => new Color32 { r = Byte(c.r), g = Byte(c.g), b = Byte(c.b), a = Byte(c.a) };
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static float Range(float min, float max) => min + value * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>A fixed 800×600 view, 100 pixels a unit, the origin at its centre.</summary>
    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(400 + position.x * 100, 300 + position.y * 100, position.z);
    }
}
