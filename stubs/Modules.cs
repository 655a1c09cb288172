// Stand-in for Unity's scene loading, where the host builds the named scene, and UI image. Nothing is drawn.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action<string> buildScene;

        /// <summary>
        /// Builds the scene at once; Unity finishes loading in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            buildScene?.Invoke(sceneName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1f;
    }
}
