// Stand-in for UnityEngine.SceneManagement's SceneManager: LoadScene clears the scene and lets the host build the next one.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Set by the host: builds the named scene's objects.
        public static Action<string> SceneLoader;

        // Destroys every object not kept by DontDestroyOnLoad, then calls SceneLoader (at the end of the frame when
        // called during one, at once otherwise).
        public static void LoadScene(string sceneName)
        {
            EngineLoop.LoadScene(sceneName);
        }
    }
}
