/*
 * Turns Unity WWW requests into Tasks of the response text. Each request is polled once per frame
 * in a global coroutine, and the task completes with the body on success or with null on error or
 * timeout. GET takes a timeout in milliseconds, defaulting to 1000, while POST sends its key-value
 * pairs as a form and waits with no timeout.
 */
using System.Threading.Tasks;
using Analytics;
using UnityEngine;
using Coroutiner = Utils.Coroutiner;
using Debugger = Utils.Debugger;
using System.Collections.Generic;
using System.Collections;

namespace DeadlyRun.Network
{
    public class HttpWorker
    {
        public static Task<string> ExecuteGet(string url, int timeout = 1000)
        {
	        var tcs = new TaskCompletionSource<string>();
            WWW www = new WWW(url);
            Coroutiner.StartGlobalCoroutine(ProcessRequest(tcs, www, timeout));
            return tcs.Task;
        }

        /// <summary>
        /// A timeout of 0 or less disables the deadline, so the loop runs until the request
        /// finishes.
        /// </summary>
        private static IEnumerator ProcessRequest(TaskCompletionSource<string> tcs, WWW www, int timeout = 0)
        {
            // Example: a 1000 ms timeout started at realtime 12.0 gives an endTime of 13.0.
            // Realtime is not affected by time scale or pauses.
            var endTime = Time.realtimeSinceStartup + (timeout / 1000f);
            while (true)
            {
                // Yielding first means the first check happens on the next frame.
                yield return null;
                if (www.isDone)
                {
                    Debugger.Log("result of request: " + www.text, DebugType.Main);
                    // A failed request, a network or a server error, completes with null as a
                    // timed-out one does.
                    tcs.SetResult(string.IsNullOrEmpty(www.error) ? www.text : null);
                    yield break;
                }

                // The deadline is checked after isDone, so a response that is ready on the expiry
                // frame still wins.
                if (timeout > 0 && Time.realtimeSinceStartup > endTime)
                {
                    Debugger.Log("Request to server timed out", DebugType.Main);
                    tcs.SetResult(null);
                    yield break;
                }
            }
        }

        public static Task<string> ExecutePost(string url, string field, string data)
        {
            return ExecutePost(url, new KeyValuePair<string, string>(field, data));
        }

        public static Task<string> ExecutePost(string url, params KeyValuePair<string, string>[] data)
        {
			var task = new TaskCompletionSource<string>();
	        WWWForm wwwForm = new WWWForm();
	        // Each pair becomes one form field, in the order given.
	        foreach (KeyValuePair<string, string> keyValuePair in data)
	        {
		        wwwForm.AddField(keyValuePair.Key, keyValuePair.Value);
	        }

            WWW www = new WWW(url, wwwForm);
            Coroutiner.StartGlobalCoroutine(ProcessRequest(task, www));
            return task.Task;
        }

    }
}
