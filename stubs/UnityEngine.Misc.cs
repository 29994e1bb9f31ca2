/*
 * Stand-in for Unity's value types (Vector2/3, Quaternion, Color), Mathf, Random, Time, Debug,
 * Screen, Application, PlayerPrefs (kept in a file under persistentDataPath), WWW (reads
 * StreamingAssets as Android packs them), and the physics and rendering components, which keep
 * state and draw nothing. Not Unity: only what the scripts under src/ call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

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

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(Vector3 a, float d) { return d * a; }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public static implicit operator Vector4(Vector3 v) { return new Vector4 { x = v.x, y = v.y, z = v.z }; }
    }

    /// <summary>Keeps Euler angles only; nothing here rotates vectors.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }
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

        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float Log10(float f) { return (float)Math.Log10(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public const float PI = (float)Math.PI;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// The float overload never returns max here, since NextDouble stays below 1, unlike
        /// Unity's float Range, which includes both ends.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        /// <summary>max is excluded, as in Unity's int overload.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static readonly List<string> Errors = new List<string>();

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            lock (Errors) Errors.Add(message.ToString());
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size, where Unity reports the actual screen or window.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum SystemLanguage
    {
        English,
        Vietnamese,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        static string persistent;

        public static string dataPath = FindDataPath();
        public static string productName = "Game";
        public static string identifier = "com.example.game";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// Settable here, unlike Unity's read-only property; setting it creates the folder and
        /// reloads PlayerPrefs from its PlayerPrefs.txt, so a game restarted on the same folder
        /// sees the prefs saved before.
        /// </summary>
        public static string persistentDataPath
        {
            get { return persistent; }
            set
            {
                persistent = value;
                Directory.CreateDirectory(value);
                PlayerPrefs.Load();
            }
        }

        /// <summary>
        /// Only records the URL in OpenedUrls, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        static string FindDataPath()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj"))) return Path.Combine(dir.FullName, "src");
            }
            return AppContext.BaseDirectory;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        static void Save()
        {
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string value;
            return values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>
        /// Ints and floats share one string store, so GetInt reads a float key truncated toward
        /// zero (2.7 gives 2), where Unity keeps the two types apart; SetInt likewise passes
        /// through float, so large ints can lose precision.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            return (int)GetFloat(key, defaultValue);
        }

        /// <summary>
        /// Writes the whole file on every change, where Unity writes on PlayerPrefs.Save or on
        /// quit.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            values[key] = value.ToString(CultureInfo.InvariantCulture);
            Save();
        }

        public static void SetInt(string key, int value)
        {
            SetFloat(key, value);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }
    }

    public class WWW : IDisposable
    {
        public bool isDone { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// Reads the file synchronously in the constructor, so isDone is already true when it
        /// returns, unlike Unity, which loads in the background.
        /// </summary>
        public WWW(string url)
        {
            string path = url;
            if (url.StartsWith("jar:file://"))
            {
                var parts = url.Substring("jar:file://".Length).Split(new[] { "!/assets/" }, StringSplitOptions.None);
                path = Path.Combine(parts[0], "StreamingAssets", parts[1]);
            }
            else if (url.StartsWith("file://"))
            {
                path = url.Substring("file://".Length);
            }
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (IOException e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
            isDone = true;
        }

        public void Dispose()
        {
            bytes = null;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Overlaps(BoxCollider other)
        {
            var a = transform.position + center;
            var b = other.transform.position + other.center;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    public enum ForceMode
    {
        Force,
        Impulse,
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
    }

    /// <summary>Keeps its constraints and the last explosion it received; simulates nothing.</summary>
    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 lastExplosionPosition;
        public float lastExplosionForce;

        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode)
        {
            if (constraints == RigidbodyConstraints.None)
            {
                lastExplosionForce = force;
                lastExplosionPosition = position;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }

        public Vector4 GetVector(string name)
        {
            Vector4 value;
            vectors.TryGetValue(name, out value);
            return value;
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Keeps what it was told to play; makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        float endTime;

        public void Play()
        {
            isPlaying = clip != null;
            isPaused = false;
            endTime = Time.time + (clip == null ? 0 : clip.length);
            Engine.updaters.Add(Tick);
        }

        void Tick()
        {
            if (isPlaying && !loop && !isPaused && Time.time >= endTime) Stop();
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.updaters.Remove(Tick);
        }

        /// <summary>
        /// isPlaying stays true while paused here, whereas Unity reports false for a paused source.
        /// </summary>
        public void Pause() { isPaused = true; }

        public void UnPause() { isPaused = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
