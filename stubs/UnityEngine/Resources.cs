// Engine stand-in: UnityEngine.Resources, TextAsset and Sprite. Resources are the files under
// src/Resources, copied beside the program. A text file loads as a TextAsset; a ".prefab" file is
// a list of component class names, one a line, and loads as a prefab whose root carries them; a
// sprite, or a prefab with no file, loads as a blank placeholder. A missing text gives null.
// A component line may go on with the values the prefab sets, as name=value (a number, true or
// false, an enum member's name, text, x,y for a Vector2, a blank sprite's name, @Class for the
// component of that class on the root, @Child/Grandchild for that child or its component of the
// member's type, File.prefab for the view of that name, name=value;name=value for an object of a
// serializable class, or such values separated by commas for a list; activeSelf=false leaves the
// component's object inactive). A class name written Child/Class, or Child/Grandchild/Class, puts
// the component on that child of the root, made on first mention.
// Views: the prefabs and scene parts that the editor wires into a script's fields (windows, HUD
// parts, art lists) are files in the same format under src/Views, copied beside the program. The
// file named after a script class is that class's view: whenever a component of that class is
// added, to a scene object, a prefab or a field's placeholder, the view's children, components and
// values are added to its object.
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

        private static string ViewsRoot => System.IO.Path.Combine(AppContext.BaseDirectory, "Views");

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
            Fill(prefab, componentNames);
            return prefab;
        }

        private static readonly Dictionary<Type, string[]> views = new Dictionary<Type, string[]>();

        /// <summary>The lines of the view of a script class, or null when it has none.</summary>
        internal static string[] ViewOf(Type type)
        {
            if (!views.TryGetValue(type, out var lines))
            {
                var file = System.IO.Path.Combine(ViewsRoot, type.Name + ".prefab");
                views[type] = lines = File.Exists(file) ? File.ReadAllLines(file) : null;
            }
            return lines;
        }

        /// <summary>A prefab built from the view file of that name.</summary>
        private static GameObject LoadView(string fileName) =>
            BuildPrefab(System.IO.Path.GetFileNameWithoutExtension(fileName),
                File.ReadAllLines(System.IO.Path.Combine(ViewsRoot, fileName)));

        /// <summary>
        /// Adds the listed components and children to the object and sets their values. The
        /// placeholders of the fields left empty are made once every value of the outermost view is
        /// set, so they are not made for fields that a line fills.
        /// </summary>
        internal static void Fill(GameObject prefab, IEnumerable<string> componentNames)
        {
            var outermost = Placeholders.Pending == null;
            Placeholders.Pending ??= new List<Component>();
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
                var type = FindType(path[path.Length - 1]) ?? throw new InvalidOperationException($"Prefab {prefab.name}: no component class {parts[0]}");
                var component = holder.GetComponent(type) ?? holder.AddComponent(type);
                values.AddRange(parts.Skip(1).Select(setting => (component, setting)));
            }
            foreach (var (component, setting) in values)
            {
                SetValue(prefab, component, setting);
            }
            if (outermost)
            {
                var pending = Placeholders.Pending;
                Placeholders.Pending = null;
                pending.ForEach(Placeholders.FillEmptyFields);
            }
        }

        private static GameObject ChildOf(GameObject parent, string name)
        {
            var child = new GameObject(name, parent.transform.root.gameObject.isAsset);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static void SetValue(GameObject prefab, object target, string setting)
        {
            var split = setting.IndexOf('=');
            var member = setting.Substring(0, split);
            var text = setting.Substring(split + 1);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                var property = field == null ? t.GetProperty(member, flags | BindingFlags.DeclaredOnly) : null;
                var memberType = field?.FieldType ?? property?.PropertyType;
                if (memberType == null)
                {
                    continue;
                }
                var elementType = memberType.IsArray ? memberType.GetElementType()
                    : memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(List<>) ? memberType.GetGenericArguments()[0]
                    : null;
                object value;
                if (elementType == null)
                {
                    value = Parse(prefab, memberType, text);
                }
                else
                {
                    var items = text.Split(',').Select(item => Parse(prefab, elementType, item)).ToArray();
                    var list = Array.CreateInstance(elementType, items.Length);
                    Array.Copy(items, list, items.Length);
                    value = memberType.IsArray ? list : Activator.CreateInstance(memberType, list);
                }
                if (field != null)
                {
                    field.SetValue(target, value);
                }
                else
                {
                    property.SetValue(target, value);
                }
                return;
            }
            if (member == "activeSelf")
            {
                // The active box of the component's object, as the prefab saves it.
                ((Component)target).gameObject.SetActive(bool.Parse(text));
                return;
            }
            throw new InvalidOperationException($"Prefab {prefab.name}: {target.GetType().Name} has no member {member}");
        }

        private static object Parse(GameObject prefab, Type type, string text)
        {
            if (text.StartsWith("@"))
            {
                var child = prefab.transform.Find(text.Substring(1));
                return child == null ? prefab.GetComponent(FindType(text.Substring(1))) : Part(child.gameObject, type);
            }
            if (text.EndsWith(".prefab"))
            {
                return Part(LoadView(text), type);
            }
            return type.IsEnum ? Enum.Parse(type, text)
                : type == typeof(string) ? text
                : type == typeof(Vector2) ? ParseVector2(text)
                : type == typeof(Sprite) ? new Sprite { name = text }
                : type.IsClass ? ParseObject(prefab, type, text)
                : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>An object of a serializable class, its fields written as name=value separated by semicolons.</summary>
        private static object ParseObject(GameObject prefab, Type type, string text)
        {
            var item = Activator.CreateInstance(type);
            foreach (var setting in text.Split(';'))
            {
                SetValue(prefab, item, setting);
            }
            return item;
        }

        /// <summary>The object itself, or its component of the member's type.</summary>
        private static object Part(GameObject go, Type type) => type == typeof(GameObject) ? go : go.GetComponent(type);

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
