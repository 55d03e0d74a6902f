using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace DeadlyRun.Tools
{
	public static class Extensions
	{
		public static string GetStringRepresentation(this object instance)
		{
			var type = instance.GetType();
			var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
			var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
			var helper = string.Format("{0}:", instance.GetType());
			foreach (var field in fields)
				helper += string.Format("\n{0}: {1}", field.Name, field.GetValue(instance));

			foreach (var property in properties)
				helper += string.Format("\n{0}: {1}", property.Name, property.GetValue(instance, null));
			return helper;
		}

		/// <summary>
		/// Removes only the first match; nothing happens if none matches.
		/// </summary>
		public static void RemoveAt<T>(this IList<T> list, Func<T, bool> predicate)
		{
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
		/// Reassigning the parameter is invisible to the caller, so the enumerator passed in is
		/// left unchanged.
		/// </summary>
		public static bool NextOrReset<T>(this IEnumerator<T> enumerator, IEnumerable<T> list)
		{
			var res = enumerator.MoveNext();
			if (!res)
				enumerator = list.GetEnumerator();

			return res;
		}

		/// <summary>
		/// After Reset, Current is read without MoveNext, so the value returned on wrap-around is
		/// whatever Current holds before the first element.
		/// </summary>
		public static T NextOrReset<T>(this IEnumerator<T> enumerator)
		{
			var res = enumerator.MoveNext();
			if (!res)
				enumerator.Reset();

			return enumerator.Current;
		}

		public static T First<T>(this IList<T> enumerator)
		{
			return enumerator[0];
		}

		public static T Last<T>(this IList<T> enumerator)
		{
			return enumerator[enumerator.Count - 1];
		}

		public static T FirstOrNull<T>(this IList<T> list) where T : class 
		{
			return list.Count > 0 ? list[0] : null;
		}

		public static T LastOrNull<T>(this IList<T> list) where T : class 
		{
			return list.Count > 0 ? list[list.Count - 1] : null;
		}

		/// <summary>
		/// Int Range excludes the max, giving an index 0..Count-1; an empty list throws.
		/// </summary>
		public static T RandomElement<T>(this IList<T> arr)
		{
			return arr[UnityEngine.Random.Range(0, arr.Count)];
		}

		public static void SetSpriteAlpha(this SpriteRenderer sprite, float value)
		{
			UnityEngine.Color c = sprite.color;
			c.a = value;
			sprite.color = c;
		}
	}
}
