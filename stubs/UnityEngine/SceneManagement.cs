// Stand-in for the Unity engine's scene manager: the build's scenes, each a name and the code that
// builds its objects, loaded over frames by Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        public string name;
        public int buildIndex;
        internal Action build;
    }

    public static class SceneManager
    {
        internal static List<Scene> build = new List<Scene>(), loaded = new List<Scene>();
        static List<(AsyncOperation op, Scene scene, LoadSceneMode mode)> loads = new List<(AsyncOperation, Scene, LoadSceneMode)>();

        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int i) => loaded[i];
        /// <summary>
        /// With nothing loaded this gives null; Unity's Scene is a struct, and it gives an invalid
        /// scene instead.
        /// </summary>
        public static Scene GetActiveScene() => loaded.FirstOrDefault();

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            // A name not in the build throws here; Unity logs an error and returns null.
            loads.Add((op, build.First(s => s.name == name), mode));
            return op;
        }
        // Done at the start of the next frame.
        public static void LoadScene(string name) => LoadSceneAsync(name).progress = 0.9f;

        public static AsyncOperation UnloadSceneAsync(int buildIndex)
        {
            Scene scene = loaded.First(s => s.buildIndex == buildIndex);
            loaded.Remove(scene);
            Host.objects.Where(g => g.Scene == scene).ToList().ForEach(Object.Destroy);
            return new AsyncOperation { progress = 1, isDone = true };
        }

        internal static void Advance()
        {
            foreach (var (op, scene, mode) in loads.ToList())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = Mathf.Min(op.progress + 0.1f, 0.9f);
                    continue;
                }
                loads.Remove((op, scene, mode));
                if (mode == LoadSceneMode.Single)
                {
                    Host.objects.Where(g => g.Scene != null).ToList().ForEach(g => g.Kill());
                    loaded.Clear();
                }
                loaded.Add(scene);
                Host.building = scene;
                scene.build();
                Host.building = null;
                Host.Wire();
                op.progress = 1;
                op.isDone = true;
            }
        }

        internal static void Reset()
        {
            build.Clear();
            loaded.Clear();
            loads.Clear();
        }
    }
}
