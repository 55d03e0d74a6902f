// Engine stand-in: UnityEngine.Resources, TextAsset and Sprite. Resources are the files under
// src/Resources, copied beside the program. A text file loads as a TextAsset; a ".prefab" file is
// a list of component class names, one a line, and loads as a prefab whose root carries them; a
// sprite, or a prefab with no file, loads as a blank placeholder. A missing text gives null.
// A component line may go on with the values the prefab sets, as name=value (a number, true or
// false, an enum member's name, text, x,y for a Vector2, or @Class for the component of that class on
// the root). A class name written Child/Class, or Child/Grandchild/Class, puts the component on
// that child of the root, made on first mention.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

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
            var values = new List<(Component, string)>();
            foreach (var line in componentNames.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var path = parts[0].Split('/');
                var holder = prefab;
                foreach (var childName in path.Take(path.Length - 1))
                {
                    holder = holder.transform.Find(childName)?.gameObject ?? ChildOf(holder, childName);
                }
                var type = FindType(path[path.Length - 1]) ?? throw new InvalidOperationException($"Prefab {name}: no component class {parts[0]}");
                var component = holder.GetComponent(type) ?? holder.AddComponent(type);
                values.AddRange(parts.Skip(1).Select(setting => (component, setting)));
            }
            foreach (var (component, setting) in values)
            {
                SetValue(prefab, component, setting);
            }
            return prefab;
        }

        private static GameObject ChildOf(GameObject parent, string name)
        {
            var child = new GameObject(name, true);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static void SetValue(GameObject prefab, Component component, string setting)
        {
            var split = setting.IndexOf('=');
            var member = setting.Substring(0, split);
            var text = setting.Substring(split + 1);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = component.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                var property = field == null ? t.GetProperty(member, flags | BindingFlags.DeclaredOnly) : null;
                var memberType = field?.FieldType ?? property?.PropertyType;
                if (memberType == null)
                {
                    continue;
                }
                object value = text.StartsWith("@") ? prefab.GetComponent(FindType(text.Substring(1)))
                    : memberType.IsEnum ? Enum.Parse(memberType, text)
                    : memberType == typeof(string) ? text
                    : memberType == typeof(Vector2) ? ParseVector2(text)
                    : Convert.ChangeType(text, memberType, System.Globalization.CultureInfo.InvariantCulture);
                if (field != null)
                {
                    field.SetValue(component, value);
                }
                else
                {
                    property.SetValue(component, value);
                }
                return;
            }
            throw new InvalidOperationException($"Prefab {prefab.name}: {component.GetType().Name} has no member {member}");
        }

        /// <summary>A Vector2 written as x,y.</summary>
        private static Vector2 ParseVector2(string text)
        {
            var xy = text.Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Vector2(xy[0], xy[1]);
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
