// Plain stand-in for Unity's UI and scene loading, not Unity.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    // What a click on the button does, as the scene wires it.
    public class Button : Component
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    // LoadScene takes effect at the end of the frame; the host builds the scene it names.
    public static class SceneManager
    {
        public static string activeScene;
        public static Action<string> build;
        internal static string loading;

        public static void LoadScene(string sceneName) => loading = sceneName;
    }
}
