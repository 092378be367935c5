// Stand-in for Unity's UI package (UnityEngine.UI) and scene manager
// (UnityEngine.SceneManagement): the state the scripts set and read, nothing drawn.

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Button : Behaviour { public bool interactable = true; }

    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Slider : Behaviour
    {
        float current;
        /// <summary>
        /// Clamped to 0..1, the default range of Unity's Slider; this stub has no minValue or
        /// maxValue, so no other range can be set.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex, null);
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(EngineHost.SceneIndex(sceneName), null);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex, new AsyncOperation());
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.RequestLoad(EngineHost.SceneIndex(sceneName), new AsyncOperation());
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.ActiveSceneIndex, name = EngineHost.ActiveSceneName };
    }
}
