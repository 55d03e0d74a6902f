// Engine stand-in: UnityEngine.Debug. Messages go to standard output and to EngineHost.Log; the
// drawing helpers draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Each level is written as a text prefix on one line, and the context object is ignored;
        /// Unity passes the log type and context to its log handler instead.
        /// </summary>
        private static void Write(string level, object message)
        {
            string line = level == null ? $"{message}" : $"{level}: {message}";
            lock (EngineHost.Log)
            {
                EngineHost.Log.Add(line);
            }
            Console.WriteLine(line);
        }

        public static void Log(object message) => Write(null, message);

        public static void Log(object message, Object context) => Write(null, message);

        public static void LogFormat(string format, params object[] args) => Write(null, string.Format(format, args));

        public static void LogWarning(object message) => Write("Warning", message);

        public static void LogWarning(object message, Object context) => Write("Warning", message);

        public static void LogError(object message) => Write("Error", message);

        public static void LogError(object message, Object context) => Write("Error", message);

        public static void LogErrorFormat(string format, params object[] args) => Write("Error", string.Format(format, args));

        public static void LogException(Exception exception) => Write("Exception", exception);

        public static void LogException(Exception exception, Object context) => Write("Exception", exception);

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
