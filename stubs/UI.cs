// Stand-in for Unity's UI and scene management (UnityEngine.UI, UnityEngine.SceneManagement).
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // As in Unity, the scene loads at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.PendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.ActiveScene };
        }
    }
}
