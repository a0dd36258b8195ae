// Stand-in for the Unity engine (UnityEngine): time, input, physics, camera, rendering, sound,
// PlayerPrefs and Application, as far as the game's scripts call them. The renderer, the editor
// and the sound device are not rebuilt: their parts keep state and draw or sound nothing.
// No part of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Input
    {
        public static float GetAxisRaw(string axisName) => Engine.axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.clicked != null;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // A sphere of the given radius around its GameObject's position, on that GameObject's layer.
    public class Collider : Component
    {
        internal float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class LayerMask
    {
        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(n => Engine.layers.IndexOf(n)).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, Mathf.Infinity, ~0);

        // The nearest collider the ray enters within maxDistance; those that hold the origin are skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction.Normalize();
            float nearest = maxDistance;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 oc = origin - c.transform.position;
                float b = Vector3.Dot(oc, direction), cc = Vector3.Dot(oc, oc) - c.radius * c.radius, disc = b * b - cc;
                if (cc <= 0 || disc < 0) continue;
                float t = -b - MathF.Sqrt(disc);
                if (t < 0 || t > nearest) continue;
                nearest = t;
                hitInfo = new RaycastHit { point = origin + direction * t, collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Component
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public class Material
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        Material instance;
        public Material material => instance ??= new Material();
    }

    public class LineRenderer : Component
    {
        internal Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioSource : Component
    {
        public void Play() { }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    // Ints kept as "key=value" lines in Engine.PrefsFile, so a value set in one run is read in the next.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> Read() => File.Exists(Engine.PrefsFile)
            ? File.ReadAllLines(Engine.PrefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(Engine.PrefsFile, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        // Sends OnApplicationQuit to every live behaviour, then tells the host to stop.
        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Behaviours().ToList()) Engine.Send(b, "OnApplicationQuit");
            Engine.Quitted = true;
        }
    }
}
