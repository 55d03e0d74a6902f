// Stand-in helper for the outside services (Facebook, Unity IAP, Unity Ads), not a Unity API: a
// service answers on a later frame, as over a network, through a queue run once a frame by the
// engine stand-in's FrameTick.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ServiceCallbacks
    {
        private static readonly List<Action> pending = new List<Action>();

        /// <summary>Runs the answer on the next frame.</summary>
        internal static void NextFrame(Action answer)
        {
            pending.Add(answer);
            EngineHost.FrameTick -= Run;
            EngineHost.FrameTick += Run;
        }

        /// <summary>Drops the answers not given yet (a service stand-in's Reset).</summary>
        internal static void Clear() => pending.Clear();

        private static void Run()
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var answer in due)
            {
                try
                {
                    answer();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
