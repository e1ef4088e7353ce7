// Stand-in for Xamarin.Essentials Preferences: the served build throws on this platform, so the
// device's preferences are kept in a JSON file, in the folder named by the environment variable
// XAMARIN_ESSENTIALS_PREFERENCES_DIR, else in the user's local application data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Each Get and Set reads the whole JSON file afresh under one static lock, and each Set writes
    /// it all back; values are kept as invariant-culture text, a DateTime as its ToBinary number,
    /// and a null string removes its key.
    /// </summary>
    public static class Preferences
    {
        static readonly object locker = new object();

        static string FilePath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("XAMARIN_ESSENTIALS_PREFERENCES_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Xamarin.Essentials");
                return Path.Combine(dir, "preferences.json");
            }
        }

        static Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        static T Read<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (locker)
                return Load().TryGetValue(key, out var text) && text != null ? parse(text) : defaultValue;
        }

        static void Write(string key, string text)
        {
            lock (locker)
            {
                var values = Load();
                if (text == null)
                    values.Remove(key);
                else
                    values[key] = text;
                var path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonSerializer.Serialize(values));
            }
        }

        public static string Get(string key, string defaultValue) => Read(key, defaultValue, x => x);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, bool.Parse);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue, x => int.Parse(x, CultureInfo.InvariantCulture));
        public static DateTime Get(string key, DateTime defaultValue) => Read(key, defaultValue, x => DateTime.FromBinary(long.Parse(x, CultureInfo.InvariantCulture)));

        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value.ToString());
        public static void Set(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, DateTime value) => Write(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
    }
}
