/*
 * Unity GameObject helpers for destroying, creating child objects and checking components, plus an
 * in-place list shuffle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public static class Extensions
    {
        public static void Destroy(this GameObject go)
        {
            UnityEngine.Object.Destroy(go);
        }

        public static GameObject CreateGameObject(this GameObject go, Type comp)
        {
            // The child is named after the component type and sits at the parent's origin.
            var obj = new GameObject(comp.Name);
            obj.transform.parent = go.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.AddComponent(comp);
            return obj;
        }

        public static bool HasComponent<T>(this GameObject go) where T : Component
        {
            return go.GetComponent<T>() != null;
        }

        public static void Shuffle<T>(this IList<T> list)
        {
            // Random.Next(n+1) gives 0 to n, so each step swaps position n with a random earlier
            // or equal one; a list of 3 does two swaps, and lists of 0 or 1 are left unchanged.
            var rng = new System.Random();
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
