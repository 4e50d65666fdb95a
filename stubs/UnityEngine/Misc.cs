// Plain stand-in for the rest of the Unity engine the scripts use (not the real engine): camera, audio, text, animation, navigation, rendering, particles, input, GUI, log, prefs, levels, time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public static class Time
    {
        // Each frame lasts 1/30 s.
        public static float deltaTime { get { return Engine.DeltaTime; } }
        public static float time { get { return (float)Engine.now; } }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // Pixels from the bottom left of the screen; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            return new Vector3(Screen.width / 2f + p.x * f / z, Screen.height / 2f + p.y * f / z, p.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        // The stand-in's own counter: how many times Play or PlayOneShot was called, so a host can tell a sound played.
        public int plays;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; plays++; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { plays++; }
    }

    public static class Resources
    {
        // A blank asset of that type, named after the path's last part.
        public static T Load<T>(string path) where T : Object
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> ints = new Dictionary<string, int>();

        internal override void Cloned() { ints = new Dictionary<string, int>(ints); }

        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
    }

    // Moves its object straight toward the destination at speed, facing where it goes.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasTarget;

        internal override void Cloned() { hasTarget = false; }

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set { target = value; hasTarget = true; }
        }
        public bool SetDestination(Vector3 target) { destination = target; return true; }

        internal void Move(float dt)
        {
            if (!hasTarget) return;
            Vector3 d = target - transform.position;
            float step = speed * dt;
            transform.position = d.magnitude <= step ? target : transform.position + d.normalized * step;
            Vector3 flat = new Vector3(d.x, 0, d.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class Material : Object
    {
        public Color color;

        public Material(Color color) { this.color = color; }
    }

    // Nothing culls here: a renderer is visible while it is enabled on an active object. It starts with one white material.
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material(Color.white) };

        public bool isVisible { get { return enabled && go.activeInHierarchy; } }

        internal override void Cloned()
        {
            materials = Array.ConvertAll(materials, m => new Material(m.color) { name = m.name });
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    // With autodestruct set, destroys its object once the object's emitter stops emitting.
    public class ParticleAnimator : Component
    {
        public bool autodestruct;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        int count;

        public bool isPlaying { get { return playing; } }
        public int particleCount { get { return count; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Emit(int count) { this.count += count; }
    }

    // Keys come from Host.Press and Host.Release.
    public static class Input
    {
        internal static HashSet<KeyCode> wanted = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }

        internal static void Advance()
        {
            before = held;
            held = new HashSet<KeyCode>(wanted);
        }
    }

    public static class GUI
    {
        // The host reads what was drawn in Host.Labels.
        public static void Label(Rect position, string text) { Host.Labels.Add(text); }
    }

    // Lines go to Host.Log (and to the console when Host.Echo is set).
    public static class Debug
    {
        public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { Host.Write("DrawLine " + start + " " + end); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
    }

    public static class Application
    {
        // At the end of the frame the scene is destroyed and Host.Scenes[name] builds the next one.
        public static void LoadLevel(string name) { Engine.level = name; }
    }
}

namespace UnityEngine.UI
{
    // Only here so that `using UnityEngine.UI;` compiles.
    internal static class NamespaceMarker { }
}
