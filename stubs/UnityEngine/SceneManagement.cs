// Stands in for UnityEngine.SceneManagement (scenes the host registers by name, loaded additively on the next frame) and the UnityEngine.SocialPlatforms namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        static readonly List<Scene> _scenes = new List<Scene> { new Scene { name = "Boot" } };
        static readonly List<KeyValuePair<string, AsyncOperation>> _pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static void Register(string name, Action build)
        {
            _builders[name] = build;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // The mode is ignored and every load is additive, unlike Unity, where Single unloads
            // the other scenes.
            var operation = new AsyncOperation();
            _pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            return operation;
        }

        public static Scene GetSceneAt(int index)
        {
            return _scenes[index];
        }

        public static void MergeScenes(Scene sourceScene, Scene destinationScene)
        {
            // No objects move; the source scene is only dropped from the list.
            _scenes.Remove(sourceScene);
        }

        internal static void LoadPending()
        {
            var pending = new List<KeyValuePair<string, AsyncOperation>>(_pending);
            _pending.Clear();
            foreach (var load in pending)
            {
                _builders[load.Key]();
                _scenes.Add(new Scene { name = load.Key });
                load.Value.isDone = true;
            }
        }

        internal static void Reset()
        {
            _pending.Clear();
            _scenes.Clear();
            _scenes.Add(new Scene { name = "Boot" });
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}
