// Engine stand-in: UnityEngine.SceneManagement. A scene is the list of root classes that the host
// named for it (EngineHost.RegisterScene); loading it creates one object for each. A single load
// destroys every object not kept by DontDestroyOnLoad. Loads happen at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName, false);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.RequestLoad(sceneName, mode == LoadSceneMode.Additive);

        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.RequestLoad(sceneName, false);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) =>
            EngineHost.RequestLoad(sceneName, mode == LoadSceneMode.Additive);
    }
}
