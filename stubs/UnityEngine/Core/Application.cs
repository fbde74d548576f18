// Stand-in for the Unity engine (UnityEngine): Application, Resources and TextAsset, PlayerPrefs in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        // Loads happen at the end of the frame (Host.Step), through the builder from Host.RegisterScene.
        public static void LoadLevel(string name) { Host.QueueLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Host.QueueLoad(name, true); }
        public static void OpenURL(string url) { Host.OpenedURLs.Add(url); }
        /// <summary>
        /// Only sets Host.QuitCalled here, unlike Unity, where Quit shuts the player down.
        /// </summary>
        public static void Quit() { Host.QuitCalled = true; }
        public static string dataPath
        {
            // Unlike Unity, which returns the game's data folder, this stub creates a folder under
            // the system temp path on each read and returns it.
            get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-stand-in", "Assets")).FullName; }
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // A prefab the host registered, else a file under <app>/Resources matched without its extension:
        // an image as a blank Texture2D, anything else as a TextAsset.
        public static Object Load(string path)
        {
            GameObject prefab;
            if (Host.prefabs.TryGetValue(path, out prefab)) return prefab;
            Object found;
            if (cache.TryGetValue(path, out found)) return found;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir))
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (ext == ".meta" || !string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase)) continue;
                // An image becomes a blank 2x2 Texture2D here, unlike Unity, which loads the
                // picture's pixels.
                found = ext == ".png" || ext == ".jpg" ? (Object)new Texture2D(2, 2) : new TextAsset(File.ReadAllBytes(f));
                found.name = file;
                return cache[path] = found;
            }
            return null;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Host.Reset clears them, unlike Unity, which keeps them on
        /// disk between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        static T Get<T>(string key, T def) { object v; return store.TryGetValue(key, out v) && v is T ? (T)v : def; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { store[key] = value; }
        public static void SetFloat(string key, float value) { store[key] = value; }
        public static void SetString(string key, string value) { store[key] = value; }
        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static void DeleteKey(string key) { store.Remove(key); }
    }
}
