// Stand-in for the Unity engine's API (UnityEngine, UnityEngine.UI): only the members that src/ and
// play/ call, written from those callers. Nothing renders. Engine.Frame and Application.Quit do the
// engine's part: they run the scripts' Start, Update and OnApplicationQuit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        // Turns v by q: v + 2w(u x v) + 2u x (u x v), u being q's vector part.
        public static Vector3 operator *(Quaternion q, Vector3 v) {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
        internal static Quaternion AngleAxis(float degrees, Vector3 axis) {
            float half = degrees * Mathf.PI / 360, s = (float)Math.Sin(half) / axis.magnitude;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }
        // The turn halfway between from and to, normalised; no turn where either is zero.
        public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
            float m = from.magnitude * to.magnitude, w = m + Vector3.Dot(from, to);
            if (m == 0) return identity;
            Vector3 c = Vector3.Cross(from, to);
            // Opposite directions: half a turn about any axis across from.
            if (w < 1e-6f * m) { c = Vector3.Cross(from, Math.Abs(from.x) < 0.9f * from.magnitude ? Vector3.left : Vector3.forward); w = 0; }
            float n = (float)Math.Sqrt(Vector3.Dot(c, c) + w * w);
            return new Quaternion(c.x / n, c.y / n, c.z / n, w / n);
        }
        // Degrees from 0 to 360, for a rotation made of a turn about z, then about x, then about y.
        public Vector3 eulerAngles => new Vector3(
            Degrees(Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))))),
            Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        static float Degrees(double radians) { float d = (float)(radians * 180 / Math.PI); return d < 0 ? d + 360 : d; }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color Lerp(Color a, Color b, float t) {
            t = Math.Max(0, Math.Min(1, t));
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        // Equal when the magnitude of the difference is below 1e-5, as the engine's docs say.
        public static bool operator ==(Color p, Color q) {
            float r = p.r - q.r, g = p.g - q.g, b = p.b - q.b, a = p.a - q.a;
            return r * r + g * g + b * b + a * a < 1e-10f;
        }
        public static bool operator !=(Color p, Color q) => !(p == q);
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time {
        public static float time { get; private set; }
        public static float deltaTime => 1f / 90;
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time += deltaTime; }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        // Nothing to draw on: there is no renderer.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class GameObject {
        public string name;
        public Transform transform;
        readonly List<Component> components = new List<Component>();
        public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Add(b);
            return c;
        }
        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
    }

    public class Component {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component {
        public bool enabled = true;
        internal bool started;
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        // Both in the transform's own space, the engine's default.
        public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }

    public class Mesh {
        public string name;
        Vector3[] points = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = value; }
        public Vector2[] uv;
        public int[] triangles;
        // Normals feed only the renderer, which the stand-in doesn't have.
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component { public Mesh mesh; }

    public class MeshRenderer : Component { public Material material = new Material(); }

    public class Material {
        // Only the renderer reads texture offsets.
        public void SetTextureOffset(string name, Vector2 offset) { }
    }

    public static class Application {
        public static void Quit() => Engine.Quit();
    }

    // The engine's loop, the stand-in's own: play/ and the tests call Frame.
    public static class Engine {
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static void Add(MonoBehaviour b) { behaviours.Add(b); Send(b, "Awake"); }

        // One frame at the headset's 90 a second: Start before a behaviour's first Update, in the order made.
        public static void Frame() {
            Time.Advance();
            foreach (MonoBehaviour b in behaviours.ToArray()) {
                if (!b.enabled) continue;
                if (!b.started) { b.started = true; Send(b, "Start"); }
                Send(b, "Update");
            }
        }

        // Ends the scene, so that a new one can be built.
        internal static void Quit() {
            MonoBehaviour[] all = behaviours.ToArray();
            behaviours.Clear();
            foreach (MonoBehaviour b in all) Send(b, "OnApplicationQuit");
        }

        static void Send(MonoBehaviour b, string message) {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
        }
    }
}

namespace UnityEngine.UI {
    public class Text : MonoBehaviour { public Color color; }

    public class Image : MonoBehaviour { }
}
