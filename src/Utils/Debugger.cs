using DeadlyRun;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Writes a message to the log under its debug category.
    /// </summary>
    public static class Debugger
    {
        public static void Log(object message, DebugType type, bool isError = false, bool isWarning = false, string prefix = "")
        {
            var text = $"[{type}] {prefix}{message}";
            if (isError)
                Debug.LogError(text);
            else if (isWarning)
                Debug.LogWarning(text);
            else
                Debug.Log(text);
        }
    }
}
