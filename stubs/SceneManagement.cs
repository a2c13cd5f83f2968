// Stand-in for the Unity engine's scene management (SceneManager, Scene, sceneLoaded/sceneUnloaded):
// a plain replacement so the game's scripts run; not the vendor's code.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    /// <summary>A loaded scene, known by its name; the default value is no scene.</summary>
    public struct Scene
    {
        private readonly string _name;

        internal Scene(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name ?? ""; }
        }

        public bool IsValid()
        {
            return _name != null;
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        /// <summary>The scene loads at the end of the current frame; an unknown name changes nothing.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate handler in handlers.GetInvocationList())
            {
                Call(() => ((UnityAction<Scene, LoadSceneMode>)handler)(scene, mode));
            }
        }

        internal static void RaiseSceneUnloaded(Scene scene)
        {
            UnityAction<Scene> handlers = sceneUnloaded;
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate handler in handlers.GetInvocationList())
            {
                Call(() => ((UnityAction<Scene>)handler)(scene));
            }
        }

        private static void Call(Action call)
        {
            Engine.gameDepth++;
            try
            {
                call();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            finally
            {
                Engine.gameDepth--;
            }
        }
    }
}
