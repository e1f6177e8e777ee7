// Stand-in for Unity's SceneManager (engine, not rebuilt).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in World.roots.ToArray())
                    if (!root.keepOnLoad) World.DestroyNow(root);
                Time.LevelLoaded();
            }
            Host.Build(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadScene(Host.BuildScenes[sceneBuildIndex], mode);
    }
}
