// Stand-in for Xamarin.Essentials.Preferences (the served package throws off a phone): key/value
// settings kept in a JSON file (BRIVIREL_PREFERENCES, else <local app data>/BriviRel/preferences.json),
// read at first use and written again on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Only the default store is offered here. The library's Preferences also has overloads that
    /// take a sharedName, and it stores long, float and DateTime values. None of these has a
    /// counterpart in this stub.
    /// </summary>
    public static class Preferences
    {
        static readonly object sync = new object();
        static Dictionary<string, object> values;
        static string filePath;

        public static bool ContainsKey(string key)
        {
            lock (sync)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void Remove(string key)
        {
            lock (sync)
            {
                if (Values.Remove(key))
                {
                    Save();
                }
            }
        }

        public static void Clear()
        {
            lock (sync)
            {
                Values.Clear();
                Save();
            }
        }

        public static string Get(string key, string defaultValue)
        {
            lock (sync)
            {
                return Values.TryGetValue(key, out var value) && value is string text ? text : defaultValue;
            }
        }

        public static bool Get(string key, bool defaultValue)
        {
            lock (sync)
            {
                return Values.TryGetValue(key, out var value) && value is bool flag ? flag : defaultValue;
            }
        }

        public static int Get(string key, int defaultValue)
        {
            lock (sync)
            {
                if (Values.TryGetValue(key, out var value))
                {
                    if (value is int number)
                    {
                        return number;
                    }
                    // Numbers read back from the file are doubles.
                    if (value is double real && real == Math.Floor(real) && real >= int.MinValue && real <= int.MaxValue)
                    {
                        return (int)real;
                    }
                }
                return defaultValue;
            }
        }

        public static double Get(string key, double defaultValue)
        {
            lock (sync)
            {
                if (Values.TryGetValue(key, out var value))
                {
                    if (value is double real)
                    {
                        return real;
                    }
                    if (value is int number)
                    {
                        return number;
                    }
                    // NaN and the infinities are written to the file as text.
                    if (value is string text && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
                    {
                        return real;
                    }
                }
                return defaultValue;
            }
        }

        public static void Set(string key, string value)
        {
            if (value == null)
            {
                Remove(key);
                return;
            }
            Store(key, value);
        }

        public static void Set(string key, bool value)
        {
            Store(key, value);
        }

        public static void Set(string key, int value)
        {
            Store(key, value);
        }

        public static void Set(string key, double value)
        {
            Store(key, value);
        }

        static void Store(string key, object value)
        {
            lock (sync)
            {
                Values[key] = value;
                Save();
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    filePath = GetFilePath();
                    values = Load(filePath);
                }
                return values;
            }
        }

        static string GetFilePath()
        {
            var path = Environment.GetEnvironmentVariable("BRIVIREL_PREFERENCES");
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.GetTempPath();
            }
            return Path.Combine(folder, "BriviRel", "preferences.json");
        }

        static Dictionary<string, object> Load(string path)
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return result;
            }
            try
            {
                using (var document = JsonDocument.Parse(File.ReadAllBytes(path)))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        return result;
                    }
                    foreach (var property in document.RootElement.EnumerateObject())
                    {
                        switch (property.Value.ValueKind)
                        {
                            case JsonValueKind.String:
                                result[property.Name] = property.Value.GetString();
                                break;
                            case JsonValueKind.True:
                            case JsonValueKind.False:
                                result[property.Name] = property.Value.GetBoolean();
                                break;
                            case JsonValueKind.Number:
                                result[property.Name] = property.Value.GetDouble();
                                break;
                        }
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine("Preferences: cannot read " + path + ", starting empty: " + e.Message);
                result.Clear();
            }
            return result;
        }

        static void Save()
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(folder);
            var temporary = filePath + ".tmp";
            using (var stream = File.Create(temporary))
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                writer.WriteStartObject();
                foreach (var pair in values)
                {
                    switch (pair.Value)
                    {
                        case string text:
                            writer.WriteString(pair.Key, text);
                            break;
                        case bool flag:
                            writer.WriteBoolean(pair.Key, flag);
                            break;
                        case int number:
                            writer.WriteNumber(pair.Key, number);
                            break;
                        case double real when double.IsFinite(real):
                            writer.WriteNumber(pair.Key, real);
                            break;
                        case double real:
                            writer.WriteString(pair.Key, real.ToString(CultureInfo.InvariantCulture));
                            break;
                    }
                }
                writer.WriteEndObject();
            }
            File.Move(temporary, filePath, true);
        }
    }
}
