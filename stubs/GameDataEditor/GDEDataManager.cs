// Stand-in for the Game Data Editor runtime (GameDataEditor): the game data read from Resources, with values saved over it in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    // The data file is a JSON object: item key -> item object with "_gdeSchema" and its fields.
    // Saved values live in PlayerPrefs under "<key>_<field>"; bools as 0/1, colours and lists as comma-separated text,
    // a custom item as its key and a custom list as its keys.
    public static class GDEDataManager
    {
        public static Dictionary<string, object> DataDictionary = new Dictionary<string, object>();

        public static bool Init(string dataFile)
        {
            DataDictionary = new Dictionary<string, object>();
            TextAsset asset = Resources.Load(dataFile) as TextAsset;
            if (asset == null) return false;
            using (JsonDocument doc = JsonDocument.Parse(asset.text))
                DataDictionary = (Dictionary<string, object>)FromJson(doc.RootElement);
            return true;
        }

        static object FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => FromJson(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(FromJson).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: long n; return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static bool Get(string key, out Dictionary<string, object> data)
        {
            object raw;
            DataDictionary.TryGetValue(key, out raw);
            data = raw as Dictionary<string, object>;
            return data != null;
        }

        // Keys in file order.
        public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = new List<string>();
            foreach (KeyValuePair<string, object> pair in DataDictionary)
            {
                string itemSchema;
                Dictionary<string, object> item = pair.Value as Dictionary<string, object>;
                if (item != null && item.TryGetString("_gdeSchema", out itemSchema) && itemSchema == schema) keys.Add(pair.Key);
            }
            return keys.Count > 0;
        }

        public static void ResetToDefault(string key, string field) { PlayerPrefs.DeleteKey(key + "_" + field); }

        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static string GetString(string key, string defaultValue) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : defaultValue; }

        static void SetFloats(string key, IEnumerable<float> values)
        { PlayerPrefs.SetString(key, string.Join(",", values.Select(v => v.ToString(CultureInfo.InvariantCulture)))); }

        static List<string> GetParts(string key)
        {
            if (!PlayerPrefs.HasKey(key)) return null;
            return PlayerPrefs.GetString(key).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        static List<float> GetFloats(string key)
        {
            List<string> parts = GetParts(key);
            return parts == null ? null : parts.ConvertAll(p => float.Parse(p, CultureInfo.InvariantCulture));
        }

        public static void SetColor(string key, Color value) { SetFloats(key, new[] { value.r, value.g, value.b, value.a }); }
        public static Color GetColor(string key, Color defaultValue)
        {
            List<float> c = GetFloats(key);
            return c == null ? defaultValue : new Color(c[0], c[1], c[2], c[3]);
        }

        public static void SetFloatList(string key, List<float> value) { SetFloats(key, value); }
        public static List<float> GetFloatList(string key, List<float> defaultValue) { return GetFloats(key) ?? defaultValue; }

        public static void SetCustom<T>(string key, T value) where T : IGDEData { PlayerPrefs.SetString(key, value.Key); }
        public static T GetCustom<T>(string key, T defaultValue) where T : IGDEData, new()
        {
            T item;
            return PlayerPrefs.HasKey(key) && DataDictionary.TryGetCustom(PlayerPrefs.GetString(key), out item) ? item : defaultValue;
        }

        public static void SetCustomList<T>(string key, List<T> value) where T : IGDEData
        { PlayerPrefs.SetString(key, string.Join(",", value.Select(item => item.Key))); }
        public static List<T> GetCustomList<T>(string key, List<T> defaultValue) where T : IGDEData, new()
        {
            List<string> keys = GetParts(key);
            return keys == null ? defaultValue : ReadItems<T>(keys);
        }

        internal static List<T> ReadItems<T>(List<string> keys) where T : IGDEData, new()
        {
            List<T> items = new List<T>();
            foreach (string itemKey in keys)
            {
                T item;
                if (DataDictionary.TryGetCustom(itemKey, out item)) items.Add(item);
            }
            return items;
        }
    }
}
