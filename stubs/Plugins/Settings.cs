// Stand-in for Plugin.Settings (CrossSettings): typed values kept in a JSON file in the stand-in device's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using StandIn;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, bool value);
        void AddOrUpdateValue(string key, int value);
        void AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>
    /// Every value is stored as an invariant string under its key. The file is read on each call
    /// and written on each change, so another process on the same device sees the stored values.
    /// </summary>
    internal class FileSettings : ISettings
    {
        static readonly object Gate = new object();

        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        static string FilePath => Path.Combine(StandInDevice.Data, "settings.json");

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, s => s);

        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);

        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture));

        public DateTime GetValueOrDefault(string key, DateTime defaultValue) => Get(key, defaultValue, s => DateTime.FromBinary(long.Parse(s, CultureInfo.InvariantCulture)));

        public void AddOrUpdateValue(string key, string value) => Set(key, value);

        public void AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());

        public void AddOrUpdateValue(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public void AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));

        static T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (Gate)
            {
                if (!Read().TryGetValue(key, out var text) || text == null)
                    return defaultValue;
                try
                {
                    return parse(text);
                }
                catch (FormatException)
                {
                    // Stored under this key with another type.
                    return defaultValue;
                }
            }
        }

        static void Set(string key, string value)
        {
            lock (Gate)
            {
                var values = Read();
                values[key] = value;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        static Dictionary<string, string> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path), JsonSettings)
                ?? new Dictionary<string, string>();
        }
    }
}
