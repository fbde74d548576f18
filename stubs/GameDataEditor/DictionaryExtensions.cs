// Stand-in for the Game Data Editor runtime (GameDataEditor): typed reads from a data item's dictionary.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameDataEditor
{
    // A missing key gives false and the type's default (null for a custom item or a list).
    public static class DictionaryExtensions
    {
        static bool TryGet<T>(Dictionary<string, object> dict, string key, Func<object, T> convert, out T value)
        {
            object raw;
            value = default(T);
            if (key == null || !dict.TryGetValue(key, out raw) || raw == null) return false;
            value = convert(raw);
            return true;
        }

        static float ToFloat(object raw) { return Convert.ToSingle(raw, CultureInfo.InvariantCulture); }

        public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
        { return TryGet(dict, key, raw => Convert.ToBoolean(raw, CultureInfo.InvariantCulture), out value); }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
        { return TryGet(dict, key, raw => Convert.ToInt32(raw, CultureInfo.InvariantCulture), out value); }

        public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value)
        { return TryGet(dict, key, ToFloat, out value); }

        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
        { return TryGet(dict, key, raw => Convert.ToString(raw, CultureInfo.InvariantCulture), out value); }

        // A colour is stored as {"r":..,"g":..,"b":..,"a":..}.
        public static bool TryGetColor(this Dictionary<string, object> dict, string key, out Color value)
        {
            return TryGet(dict, key, raw =>
            {
                Dictionary<string, object> c = (Dictionary<string, object>)raw;
                return new Color(ToFloat(c["r"]), ToFloat(c["g"]), ToFloat(c["b"]), ToFloat(c["a"]));
            }, out value);
        }

        public static bool TryGetFloatList(this Dictionary<string, object> dict, string key, out List<float> value)
        { return TryGet(dict, key, raw => ((List<object>)raw).ConvertAll(ToFloat), out value); }

        // dict holds the items by key (GDEDataManager.DataDictionary); the item is read into a new T.
        public static bool TryGetCustom<T>(this Dictionary<string, object> dict, string key, out T value) where T : IGDEData, new()
        {
            Dictionary<string, object> item;
            value = default(T);
            if (!TryGet(dict, key, raw => raw as Dictionary<string, object>, out item) || item == null) return false;
            value = new T();
            value.LoadFromDict(key, item);
            return true;
        }

        // The field holds a list of item keys, each read from GDEDataManager.DataDictionary; unknown keys are skipped.
        public static bool TryGetCustomList<T>(this Dictionary<string, object> dict, string key, out List<T> value) where T : IGDEData, new()
        {
            List<object> keys;
            value = null;
            if (!TryGet(dict, key, raw => (List<object>)raw, out keys)) return false;
            value = GDEDataManager.ReadItems<T>(keys.ConvertAll(k => (string)k));
            return true;
        }
    }
}
