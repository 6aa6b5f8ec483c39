// Stand-in for Unity's SceneManager: the host registers a builder for each build index; loads and
// unloads take effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return Engine.loadedScenes.Contains(buildIndex); } }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            Engine.UnloadScene(sceneBuildIndex);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }

        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene { buildIndex = buildIndex }; }
    }
}
