// Stand-in for the Unity engine: scenes (SceneManager).
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        // The load happens at the start of the next frame: a single load destroys every object not kept
        // with DontDestroyOnLoad and makes the scene active; then sceneLoaded is raised (the host or a test
        // builds the scene's objects there).
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            FrameLoop.nextFrame.Add(() =>
            {
                var scene = new Scene { name = sceneName };
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var go in GameObject.all.ToArray())
                        if (!go.destroyed && go.transform.parent == null && !go.keep) go.DestroyNow();
                    active = scene;
                }
                op.Finish();
                sceneLoaded?.Invoke(scene, mode);
            });
            return op;
        }
        internal static void ResetScenes() => active = new Scene { name = "" };
    }
}
