/*
 * Runs coroutines on one shared instance instead of the caller, so they do not depend on the
 * caller's own object.
 */
using DeadlyRun.Utils;
using UnityEngine;

namespace Utils {
    public class Coroutiner : GameGlobalMonoBehaviour <Coroutiner>{
        public static Coroutine StartGlobalCoroutine( System.Collections.IEnumerator routine ) {
            return Instance.StartCoroutine( routine );
        }

        /// <summary>
        /// Stopping by enumerator needs the same enumerator object that was passed to
        /// StartGlobalCoroutine.
        /// </summary>
        public static void StopGlobalCoroutine( System.Collections.IEnumerator routine ) {
            Instance.StopCoroutine( routine );
        }

        public static void StopGlobalCoroutine( Coroutine routine ) {
            Instance.StopCoroutine( routine );
        }
    }
}
