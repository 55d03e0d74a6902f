// Engine stand-in: UnityEngine.Application, Screen and Input. Quit ends the host's frame loop;
// the screen has a fixed size; no key is ever pressed unless the host presses it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class Input
    {
        /// <summary>Keys pressed in the current frame; the host or a test adds them, and they are up again after the frame.</summary>
        public static readonly HashSet<KeyCode> PressedThisFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => PressedThisFrame.Contains(key);
    }
}
