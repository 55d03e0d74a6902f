// Engine stand-in: UnityEngine.Resources, TextAsset and Sprite. Resources are the files under
// src/Resources, copied beside the program. A text file loads as a TextAsset; a ".prefab" file is
// a list of component class names, one a line, and loads as a prefab whose root carries them; a
// sprite, or a prefab with no file, loads as a blank placeholder. A missing text gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object
    {
        /// <summary>A stand-in sprite is one world unit square, centred on its pivot.</summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static string Root => System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                return (T)(Object)new Sprite { name = path };
            }
            var loaded = Load(path);
            if (loaded == null && typeof(T) == typeof(GameObject))
            {
                loaded = new GameObject(System.IO.Path.GetFileName(path), true);
            }
            return loaded as T;
        }

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var cached))
            {
                return cached;
            }
            var directory = System.IO.Path.Combine(Root, System.IO.Path.GetDirectoryName(path) ?? "");
            var fileName = System.IO.Path.GetFileName(path);
            var file = Directory.Exists(directory)
                ? Directory.GetFiles(directory).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == fileName || System.IO.Path.GetFileName(f) == fileName)
                : null;
            if (file == null)
            {
                return null;
            }
            Object asset = file.EndsWith(".prefab") ? BuildPrefab(fileName, File.ReadAllLines(file)) : new TextAsset(File.ReadAllText(file)) { name = fileName };
            cache[path] = asset;
            return asset;
        }

        private static GameObject BuildPrefab(string name, IEnumerable<string> componentNames)
        {
            var prefab = new GameObject(name, true);
            foreach (var line in componentNames.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var type = FindType(line) ?? throw new InvalidOperationException($"Prefab {name}: no component class {line}");
                if (prefab.GetComponent(type) == null)
                {
                    prefab.AddComponent(type);
                }
            }
            return prefab;
        }

        internal static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name))
                .FirstOrDefault(t => t != null)
            ?? AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch { return Array.Empty<Type>(); } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
    }
}
