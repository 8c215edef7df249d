// Plain stand-in for Unity's engine (no rendering): assets and Resources (files under
// <program folder>/Resources), audio (printed, not played), Debug, Time, Screen, Application.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect textureRect { get; internal set; }

    }

    public sealed class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>GameObject (view template) from path.json, Sprite from path.png, AudioClip from
        /// path.wav, TextAsset from path.json or path.txt; null when there is no such file.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out Object cached)) return cached;
            Object asset = null;
            string file;
            // Only these four exact types are matched, so asking for a base type such as Object
            // gives null; Unity also returns assets whose type derives from the one asked for.
            if (systemTypeInstance == typeof(GameObject) && (file = Find(path + ".json")) != null)
            {
                JObject view = JObject.Parse(File.ReadAllText(file));
                asset = new GameObject((string)view["name"] ?? Path.GetFileNameWithoutExtension(file), true) { m_View = view };
            }
            else if (systemTypeInstance == typeof(Sprite) && (file = Find(path + ".png")) != null)
            {
                byte[] b = File.ReadAllBytes(file);   // IHDR: width at 16, height at 20, big-endian
                int w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                int h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                asset = new Sprite { name = Path.GetFileNameWithoutExtension(file), textureRect = new Rect(0f, 0f, w, h) };
            }
            else if (systemTypeInstance == typeof(AudioClip) && (file = Find(path + ".wav")) != null)
            {
                asset = new AudioClip(Path.GetFileNameWithoutExtension(file));
            }
            else if (systemTypeInstance == typeof(TextAsset) && (file = Find(path + ".json") ?? Find(path + ".txt")) != null)
            {
                asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        /// <summary>The file under Resources/.</summary>
        static string Find(string relative)
        {
            string exact = Path.Combine(AppContext.BaseDirectory, "Resources", relative);
            return File.Exists(exact) ? exact : null;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing in this stub; Unity's Play starts the system emitting particles.
        /// </summary>
        public void Play() { }
    }

    public class AudioSource : Component
    {
        enum PlayState { stopped, playing, paused }
        PlayState m_State;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        internal string State { get { return m_State.ToString(); } }

        public void Play() { m_State = PlayState.playing; }
        public void Pause() { if (m_State == PlayState.playing) m_State = PlayState.paused; }
        public void UnPause() { if (m_State == PlayState.paused) m_State = PlayState.playing; }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound: " + clip.name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Console.WriteLine("Error: " + (message?.ToString() ?? "Null")); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        /// <summary>Engine.FrameTime * timeScale, set at the start of each frame.</summary>
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        /// <summary>Scaled time since the start (or the last Engine.Reset).</summary>
        public static float time { get { return (float)Engine.s_Time; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1334 by 750 here; Unity reports the current screen or window size in pixels.
        /// </summary>
        public static int width { get { return 1334; } }
        public static int height { get { return 750; } }
    }

    public static class Application
    {
        static string s_PersistentDataPath;

        /// <summary>Default: SaveData beside the program; tests may set it. The getter makes the folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Settable, and the folder is made on each get in this stub; Unity's property is
                // read-only and its path depends on the platform.
                string p = s_PersistentDataPath ?? Path.Combine(AppContext.BaseDirectory, "SaveData");
                Directory.CreateDirectory(p);
                return p;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>
        /// Fixed here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }
}
