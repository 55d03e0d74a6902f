/*
 * Helper extension methods for UI text localization, time, Facebook Graph results, random picks
 * and shuffles, DOTween effects, child GameObjects, untyped dictionaries, list and enumerator
 * access, and debug strings. Each method stands alone, and none keeps shared state beyond the
 * fixed epoch value.
 */
using Dict = System.Collections.Generic.Dictionary<string, object>;
using ExitGames.Client.Photon;
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Reflection;

namespace DeadlyRun.Tools
{
    public static class Extensions
    {
        public static void SetLocalizedText(this Text label, string text)
        {
            // The text is treated as a key passed through L10n.Localize before display.
            label.text = L10n.Localize(text);
        }

        public static void SetLocalizedText(this Text label, string format, params object[] args)
        {
            // Localization happens before formatting, so the placeholders must be in the localized
            // string.
            label.text = string.Format(L10n.Localize(format), args);
        }


        /// <summary>
        /// The Unix epoch in UTC.
        /// </summary>
        static private DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long currentTimeMillis(this DateTime d)
        {
            // The DateTime the method is called on is not read; the result is always the current
            // UTC time in milliseconds since the epoch.
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }


        public static IDictionary AsDictionary(this Facebook.Unity.IGraphResult graphResult)
        {
            // Yields null when the JSON's top level isn't an object, such as an array.
            return Facebook.MiniJSON.Json.Deserialize(graphResult.RawResult) as IDictionary;
        }
        
        public static T RandomElement<T>(this T[] array)
        {

            // The integer Range excludes its maximum, so indexes run from 0 to Length - 1; an
            // empty array gives index 0 and throws.
            return array[UnityEngine.Random.Range(0, array.Length)];
        }

        public static DG.Tweening.Tween DoAlpha(this CanvasGroup cg, float goal, float duration)
        {
            // Tweens alpha through getter and setter closures over the CanvasGroup.
            return DG.Tweening.DOTween.To(() => cg.alpha, value => cg.alpha = value, goal, duration);
        }

        public static DG.Tweening.Tween DoPunch(this GameObject g, float size, float duration)
        {
            // The target's z is 0, and two Yoyo loops go out and back, so the punch takes 2 ×
            // duration and ends at the starting scale.
            return g.transform.DOScale(new Vector3(size, size), duration)
                .SetLoops(2, DG.Tweening.LoopType.Yoyo);

        }

        [SuppressMessage("ReSharper", "ParameterTypeCanBeEnumerable.Global")]
        public static T RandomElement<T>(this IList<T> array)
        {
            // As with the array overload, an empty list throws.
            return array[UnityEngine.Random.Range(0, array.Count)];
        }

        [SuppressMessage("ReSharper", "ParameterTypeCanBeEnumerable.Global")]
        public static List<T> RandomElementsOrDefault<T>(this IList<T> list, int count)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            // Shuffles a copy, so the caller's list keeps its order; a count above the size
            // returns all elements, and zero or less returns none.
            var rndList = new List<T>(list);
            rndList.Shuffle();
            return rndList.Take(count).ToList();
        }

        [SuppressMessage("ReSharper", "ParameterTypeCanBeEnumerable.Global")]
        public static void Shuffle<T>(this IList<T> texts)
        {
            
            // Fisher–Yates: each slot swaps with a random slot from itself to the end. Example
            // with 3 items: i = 0 picks from 0–2, i = 1 from 1–2, and i = 2 swaps with itself.
            for (var i = 0; i < texts.Count; i++)
            {
                var swap = texts[i];
                var random = UnityEngine.Random.Range(i, texts.Count);
                texts[i] = texts[random];
                texts[random] = swap;
            }
        }

        public static T Pop<T>(this List<T> list)
        {
            // Takes from the front, so the rest shift down; an empty list throws.
            var r = list[0];
            list.RemoveAt(0);
            return r;
        }

        public static string AsString<T>(this List<T> list)
        {
            if (list == null)
            {
                return "null";
            }
            // Example: a list of 1, 2, 3 gives "[1, 2, 3]", and an empty list gives "[]".
            var str = "[";

            if (list.Any())
            {
                for (var i = 0; i < list.Count - 1; i++)
                {
                    str += list[i] + ", ";
                }
                // The last element is added outside the loop so no trailing separator appears.
                str += list[list.Count - 1];
            }
            

            return str + "]";
        }

        public static string AsString<T>(this T[] list)
        {
            
            var str = "[";

            // Unlike the list overload, a null array isn't mapped to "null"; LINQ's Any throws.
            if (list.Any())
            {
                for (var i = 0; i < list.Length - 1; i++)
                {
                    str += list[i] + ", ";
                }
                str += list[list.Length - 1];
            }
            

            return str + "]";
        }

        [SuppressMessage("ReSharper", "ParameterTypeCanBeEnumerable.Global")]
        public static void Shuffle<T>(this T[] texts)
        {
            
            // Same in-place Fisher–Yates as the list overload.
            for (var i = 0; i < texts.Length; i++)
            {
                var swap = texts[i];
                var random = UnityEngine.Random.Range(i, texts.Length);
                texts[i] = texts[random];
                texts[random] = swap;
            }
        }

        /// <summary>
        /// Only the parent's own children are searched, so a same-named object elsewhere in the
        /// scene is not taken for the child.
        /// </summary>
        public static GameObject AddOrReplaceChild(this GameObject parent, string childName, bool stay = true)
        {
            // Find returns null when no child has the name, and ?. carries that through.
            var child = parent.transform.Find(childName)?.gameObject;
            if (child == null)
            {
                child = new GameObject(childName);
                // stay is passed as worldPositionStays: true keeps the world position, false keeps
                // the local values.
                child.transform.SetParent(parent.transform, stay);
            }

            return child;

        }

        public static GameObject AddEmptyChild(this GameObject parent, string childName, bool stay = true)
        {
            // Always creates a child, even when one with the same name exists.
            var child = new GameObject(childName);
            child.transform.SetParent(parent.transform, stay);

            return child;

        }

        public static void Merge(this IDictionary target, IDictionary addHash)
        {
            // For the standard dictionary types Equals is reference identity, so merging a
            // dictionary into itself is skipped; a null source does nothing.
            if (addHash == null || target.Equals(addHash))
            {
                return;
            }

            foreach (var key in addHash.Keys)
            {
                // Existing keys are overwritten by the source's values.
                target[key] = addHash[key];
            }
        }

        public static void MergeStringKeys(this IDictionary target, IDictionary addHash)
        {
            if (addHash == null || target.Equals(addHash))
            {
                return;
            }

            foreach (var key in addHash.Keys)
            {
                // Entries with non-string keys are left out.
                if (key is string)
                {
                    target[key] = addHash[key];
                }
            }
        }

        public static string ToStringFull(this IDictionary origin)
        {
            return SupportClass.DictionaryToString(origin, false);
        }

        public static System.Collections.Hashtable StripToStringKeys(this IDictionary original)
        {
            // Always returns a new table; a null original gives an empty one.
            var target = new System.Collections.Hashtable();
            if (original != null)
            {
                foreach (DictionaryEntry pair in original)
                {
                    if (pair.Key is string)
                    {
                        target[pair.Key] = pair.Value;
                    }
                }
            }
            return target;
        }


        public static void StripKeysWithNullValues(this IDictionary original)
        {
            // Keys are copied first because removing entries while enumerating Keys would
            // invalidate the enumerator.
            object[] keys = new object[original.Count];
            int i = 0;

            foreach (object key in original.Keys)
            {
                keys[i++] = key;
            }

            for (int j = 0; j < keys.Length; j++)
            {
                object key = keys[j];
                if (original[key] == null)
                {
                    original.Remove(key);
                }
            }
        }

        public static string GetStringRepresentation(this object instance)
        {
            var type = instance.GetType();
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // Output example: the type name and a colon, then one "Name: value" line per public
            // field, then one per public property.
            var helper = string.Format("{0}:", instance.GetType());
            foreach (var field in fields)
                helper += string.Format("\n{0}: {1}", field.Name, field.GetValue(instance));

            foreach (var property in properties)
                helper += string.Format("\n{0}: {1}", property.Name, property.GetValue(instance, null));
            return helper;
        }

        public static void RemoveAt<T>(this IList<T> list, Func<T, bool> predicate)
        {
            // Only the first match is removed; -1 means none was found.
            int itemToRemove = -1;
            for (var i = 0; i < list.Count; ++i)
            {
                if (predicate(list[i]))
                {
                    itemToRemove = i;
                    break;
                }
            }

            if (itemToRemove != -1)
                list.RemoveAt(itemToRemove);
        }

        public static bool NextXTimes<T>(this IEnumerator<T> enumerator, int times)
        {
            // Stops at the first failed move and returns false; times of zero or less returns true
            // without moving.
            for (var i = 0; i < times; ++i)
                if (!enumerator.MoveNext())
                    return false;

            return true;
        }

        public static void AddRange<T>(this ICollection<T> list, IEnumerable<T> range)
        {
            foreach (var value in range)
                list.Add(value);
        }

        /// <summary>
        /// At the end, the caller's enumerator is replaced by a fresh one over the list (passed by
        /// ref, as an extension on an interface cannot be), and false is returned.
        /// </summary>
        public static bool NextOrReset<T>(ref IEnumerator<T> enumerator, IEnumerable<T> list)
        {
            // Example over {a}: the first call returns true with Current a, the second returns
            // false and replaces the enumerator, and the third returns true with a again.
            var res = enumerator.MoveNext();
            if (!res)
                enumerator = list.GetEnumerator();

            return res;
        }

        public static T NextOrReset<T>(this IEnumerator<T> enumerator)
        {
            // At the end the enumerator is Reset, and Current is returned without a further
            // MoveNext.
            var res = enumerator.MoveNext();
            if (!res)
                enumerator.Reset();

            return enumerator.Current;
        }

        public static T First<T>(this IList<T> enumerator)
        {
            // An empty list throws on the index.
            return enumerator[0];
        }

        public static T Last<T>(this IList<T> enumerator)
        {
            return enumerator[enumerator.Count - 1];
        }

        public static T FirstOrNull<T>(this IList<T> list) where T : class 
        {
            // The class constraint lets null stand for an empty list.
            return list.Count > 0 ? list[0] : null;
        }

        public static T LastOrNull<T>(this IList<T> list) where T : class 
        {
            return list.Count > 0 ? list[list.Count - 1] : null;
        }

        public static void SetSpriteAlpha(this SpriteRenderer sprite, float value)
        {
            // Color is a struct, so it is copied, changed and assigned back; setting
            // sprite.color.a directly would not compile.
            UnityEngine.Color c = sprite.color;
            c.a = value;
            sprite.color = c;
        }
    }
}
