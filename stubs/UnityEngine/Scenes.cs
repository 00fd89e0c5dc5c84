// Stand-in for Unity's scene management (UnityEngine.SceneManagement): scenes are built by the
// builders the host registers with Engine.RegisterScene; LoadScene takes effect on the next frame.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        static int handles;
        readonly int handle;
        public string name { get; }

        internal Scene(string name) { this.name = name; handle = ++handles; }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void RaiseActiveSceneChanged(Scene last, Scene next) => activeSceneChanged?.Invoke(last, next);

        public static Scene GetActiveScene() => Engine.active;

        /// <summary>Single mode unloads every loaded scene (not DontDestroyOnLoad objects) first.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // The mode is not read, so every load acts as Single, and the check uses the scene
            // builders registered with Engine rather than build settings.
            if (!Engine.HasScene(sceneName)) { Debug.LogError("Scene '" + sceneName + "' is not in the build"); return; }
            Engine.QueueSceneLoad(sceneName);
        }

        public static Scene CreateScene(string sceneName)
        {
            var scene = new Scene(sceneName);
            Engine.scenes.Add(scene);
            return scene;
        }

        public static bool UnloadScene(string sceneName)
        {
            var scene = Engine.scenes.FirstOrDefault(s => s.name == sceneName);
            if (scene.name == null) return false;
            Engine.UnloadScene(scene);
            return true;
        }
    }
}
