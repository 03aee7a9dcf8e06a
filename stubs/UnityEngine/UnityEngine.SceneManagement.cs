// A plain stand-in for Unity's scene loading (namespace UnityEngine.SceneManagement): not Unity. A load takes effect
// at the frame's end through the host's builder for that scene (Engine.Boot).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
