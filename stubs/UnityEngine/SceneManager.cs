// Stand-in for Unity's SceneManager (engine, not rebuilt): a scene is a name that gives a script (see Builder).
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Here the scene loads completely before this call returns. Unity finishes the load in the
        /// next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Builder.FindType(sceneName, typeof(MonoBehaviour)) == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no such scene in the build");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in World.roots.ToArray())
                    if (!root.keepOnLoad) World.DestroyNow(root);
                Time.LevelLoaded();
            }
            Host.Build(sceneName);
            sceneLoaded?.Invoke(new Scene { name = sceneName }, mode);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadScene(Host.BuildScenes[sceneBuildIndex], mode);
    }
}
