// Stand-in for the Unity engine (UnityEngine.SceneManagement): the active scene's name and scene
// loads. A load takes effect at the end of the frame; the host builds the scene's objects from
// sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(Engine.sceneName);

        public static void LoadScene(string sceneName) => Engine.loads.Add((sceneName, LoadSceneMode.Single, null));

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            Engine.loads.Add((sceneName, mode, operation));
            return operation;
        }

        internal static void Loaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);

        internal static void Reset() => sceneLoaded = null;
    }
}
