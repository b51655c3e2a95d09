// Stand-in for UnityEngine.SceneManagement: the build list is the one the host registers with
// StandIn.Engine.AddScene; a load takes effect at the end of the frame.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.SceneCount;

        public static void LoadScene(string sceneName) => Engine.RequestScene(Engine.SceneIndex(sceneName));

        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveSceneName, buildIndex = Engine.activeScene };
    }
}
