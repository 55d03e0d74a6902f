// Engine stand-in: scene wiring. Scenes and prefabs are engine assets and are not here, so when a
// script component is created, its class's view, if it has one (see Resources), is added to its
// object, and then each field marked [SerializeField] (or public) that the editor would have
// filled and that is still null gets the script of its type that the owner's object or a child
// already carries, else a blank placeholder: a GameObject, Transform or engine component becomes
// a child object of the owner; a script component becomes a prefab-like asset of that type (its
// view, or blank), which runs no messages until it is instantiated. Each type is wired once along
// a chain, so no cycle forms. Arrays and lists become empty, strings "" and plain [Serializable]
// classes a new instance, as Unity's deserialisation leaves them; value fields keep their
// initialisers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        [ThreadStatic] private static HashSet<Type> wiring;

        internal static bool IsEngineType(Type type) => type.Assembly == typeof(Object).Assembly;

        internal static bool IsSerialized(FieldInfo field) =>
            !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute)) &&
            (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(field.FieldType);

        /// <summary>The serialized fields of a script class, from the class up to the engine's base classes.</summary>
        internal static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (var t = type; t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field))
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>
        /// While a view is being filled: the components whose empty fields get their placeholders
        /// once the view's values are set.
        /// </summary>
        [ThreadStatic] internal static List<Component> Pending;

        internal static void Wire(Component component)
        {
            var type = component.GetType();
            if (IsEngineType(type))
            {
                return;
            }
            wiring ??= new HashSet<Type>();
            if (!wiring.Add(type))
            {
                return;
            }
            try
            {
                var view = Resources.ViewOf(type);
                if (view != null)
                {
                    Resources.Fill(component.gameObject, view);
                }
                if (Pending != null)
                {
                    Pending.Add(component);
                }
                else
                {
                    FillEmptyFields(component);
                }
            }
            finally
            {
                wiring.Remove(type);
            }
        }

        internal static void FillEmptyFields(Component component)
        {
            var type = component.GetType();
            var added = wiring.Add(type);
            try
            {
                foreach (var field in ScriptFields(type))
                {
                    if (field.GetValue(component) == null)
                    {
                        var value = InHierarchy(field.FieldType, component) ?? Create(field.FieldType, field.Name, component.gameObject);
                        if (value != null)
                        {
                            field.SetValue(component, value);
                        }
                    }
                }
            }
            finally
            {
                if (added)
                {
                    wiring.Remove(type);
                }
            }
        }

        /// <summary>
        /// A script of that type that the owner's object or its children already carry: the one a
        /// prefab's author would have wired.
        /// </summary>
        private static Component InHierarchy(Type type, Component owner) =>
            typeof(MonoBehaviour).IsAssignableFrom(type) && !IsEngineType(type)
                ? owner.gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(c => c != owner && type.IsInstanceOfType(c))
                : null;

        private static object Create(Type type, string name, GameObject owner)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (type == typeof(GameObject))
            {
                return Child(name, owner);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type == typeof(Transform))
                {
                    return Child(name, owner).transform;
                }
                if (type.IsAbstract || wiring.Contains(type))
                {
                    return null;
                }
                if (IsEngineType(type))
                {
                    return Child(name, owner).AddComponent(type);
                }
                return new GameObject(name, true).AddComponent(type);
            }
            if (type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) &&
                (type.IsDefined(typeof(SerializableAttribute)) || IsEngineType(type)) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }

        private static GameObject Child(string name, GameObject owner)
        {
            var child = new GameObject(name, owner.transform.root.gameObject.isAsset || !Object.IsAlive(owner));
            child.transform.SetParent(owner.transform, false);
            return child;
        }
    }

    /// <summary>Instantiate's copy: the whole hierarchy with its components, references inside it remapped.</summary>
    internal static class GameObjectCloner
    {
        internal static GameObject Clone(GameObject source, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component original && !(original is Transform))
                {
                    CopyFields(original, (Component)pair.Value, map);
                }
            }
            var worldPosition = position ?? source.transform.position;
            var worldRotation = rotation ?? source.transform.rotation;
            foreach (var go in map.Values.OfType<GameObject>())
            {
                go.isAsset = false;
            }
            if (parent != null)
            {
                copy.transform.parentRef = parent;
                parent.children.Add(copy.transform);
            }
            else
            {
                EngineHost.AddRoot(copy);
            }
            if (position.HasValue || parent == null || worldPositionStays)
            {
                copy.transform.position = worldPosition;
                copy.transform.rotation = worldRotation;
            }
            if (copy.IsLive)
            {
                EngineHost.Activate(copy);
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            copy.SetActiveSilently(source.activeSelf);
            var t = source.transform;
            map[t] = copy.transform;
            copy.transform.localPosition = t.localPosition;
            copy.transform.localRotation = t.localRotation;
            copy.transform.localScale = t.localScale;
            if (t is RectTransform rt)
            {
                ((RectTransform)copy.transform).sizeDelta = rt.sizeDelta;
            }
            foreach (var component in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObjectRef = copy;
                if (component is Behaviour b)
                {
                    ((Behaviour)clone).SetEnabledSilently(b.enabled);
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in t.children.ToArray())
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentRef = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component original, Component clone, Dictionary<Object, Object> map)
        {
            var type = original.GetType();
            IEnumerable<FieldInfo> fields;
            if (Placeholders.IsEngineType(type))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                }
                fields = list;
            }
            else
            {
                fields = Placeholders.ScriptFields(type);
            }
            foreach (var field in fields)
            {
                field.SetValue(clone, CopyValue(field.GetValue(original), map, 0));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                    }
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CopyValue(item, map, depth + 1));
                    }
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType || depth > 8 || typeof(Delegate).IsAssignableFrom(type))
            {
                return value;
            }
            if (Placeholders.IsEngineType(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                // The copy is a new blank instance, so the original's data is lost; Unity copies
                // serialized engine data into the clone.
                return Activator.CreateInstance(type);
            }
            if (type.IsDefined(typeof(SerializableAttribute)))
            {
                // This copies every field, including private and [NonSerialized] ones, without
                // running a constructor; Unity carries over only the serialized fields of such a
                // class.
                var clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return clone;
            }
            // Other reference types, such as dictionaries, are shared with the original; Unity
            // does not serialize them, so its clone keeps whatever its own field initialiser made.
            return value;
        }
    }
}
