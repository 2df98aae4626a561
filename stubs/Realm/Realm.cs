// Stand-in for Realm (the phone's object database, not served here): the objects of each class
// kept in one JSON file (BRIVIREL_REALM, else <local app data>/BriviRel/default.realm.json), read
// when an instance is opened and written at the end of each write transaction; All<T>() queries them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Realms
{
    /// <summary>Base of the classes the database keeps.</summary>
    public abstract class RealmObject
    {
    }

    public sealed class Realm : IDisposable
    {
        private static readonly object sync = new object();
        private readonly string path;
        private readonly JsonObject data;
        private readonly Dictionary<string, System.Collections.IList> opened = new Dictionary<string, System.Collections.IList>();

        private Realm(string path)
        {
            this.path = path;
            lock (sync)
            {
                data = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject() : new JsonObject();
            }
        }

        public static Realm GetInstance()
        {
            var path = Environment.GetEnvironmentVariable("BRIVIREL_REALM");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BriviRel", "default.realm.json");
            }
            return new Realm(path);
        }

        /// <summary>The kept objects of the class.</summary>
        public IQueryable<T> All<T>() where T : RealmObject => Objects<T>().AsQueryable();

        /// <summary>Keeps the object; only inside Write.</summary>
        public T Add<T>(T item) where T : RealmObject
        {
            Objects<T>().Add(item);
            return item;
        }

        /// <summary>Runs the changes, then writes every class opened to the file.</summary>
        public void Write(Action action)
        {
            action();
            lock (sync)
            {
                foreach (var list in opened)
                {
                    data[list.Key] = JsonSerializer.SerializeToNode(list.Value);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, data.ToJsonString());
            }
        }

        private List<T> Objects<T>()
        {
            var name = typeof(T).Name;
            if (!opened.TryGetValue(name, out var list))
            {
                list = data[name]?.Deserialize<List<T>>() ?? new List<T>();
                opened[name] = list;
            }
            return (List<T>)list;
        }

        public void Dispose()
        {
        }
    }
}
