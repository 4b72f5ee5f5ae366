// Stand-in for the engine's SceneManager: loading a scene by name hands it to the start program's scene loader; the active scene is tracked by name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(EngineLoop.ActiveSceneName);
        }

        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestSceneLoad(sceneName);
        }
    }
}
