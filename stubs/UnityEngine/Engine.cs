// A stand-in for the Unity engine: time, logging, the application, PlayerPrefs, Resources and audio.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale;

        // Scaled by timeScale.
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        internal static int frameCount;

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = 0;
            time = 0;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        // There is no renderer, so nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }

        public static void Quit()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Kept in the file that the host names, a line a key; with no file, in memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path))
                return;

            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        private static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(v => $"{v.Key}\t{(v.Value is int ? "int" : "float")}\t{Convert.ToString(v.Value, CultureInfo.InvariantCulture)}"));
        }

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Puts an asset under the path; a GameObject becomes a prefab, outside every scene.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            PlayerLoop.objects.Remove(asset as GameObject);
            assets[path] = asset;
        }

        public static Object Load(string path) => assets.GetValueOrDefault(path);
    }

    // A blank placeholder with a name; there is no sound.
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private AudioClip current;

        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        // A new clip stops what was playing.
        public AudioClip clip
        {
            get => current;
            set
            {
                if (value != current)
                    isPlaying = false;
                current = value;
            }
        }

        public void Play()
        {
            isPlaying = clip != null;
        }
    }

    public static class AudioListener
    {
        public static float volume;
    }
}
