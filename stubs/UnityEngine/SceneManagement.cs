// Plain stand-in of Unity's API for running the scripts without the engine: scenes are built by the
// builders that the host registers (EngineHost.RegisterScene).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        internal static string s_Pending;
        static Scene s_Active = new Scene("");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        // During a frame the load happens at the end of that frame, otherwise at once.
        public static void LoadScene(string sceneName)
        {
            if (Engine.s_InFrame)
            {
                s_Pending = sceneName;
            }
            else
            {
                Load(sceneName);
            }
        }

        // Unload (OnDestroy of every object, then sceneUnloaded), build, then sceneLoaded; Start
        // runs on the next frame.
        internal static void Load(string sceneName)
        {
            Engine.DestroyScene();
            Scene old = s_Active;
            Raise(sceneUnloaded, h => ((UnityAction<Scene>)h)(old));
            s_Active = new Scene(sceneName);
            if (s_Builders.TryGetValue(sceneName, out Action build))
            {
                build();
            }
            Raise(sceneLoaded, h => ((UnityAction<Scene, LoadSceneMode>)h)(s_Active, LoadSceneMode.Single));
        }

        static void Raise(Delegate handlers, Action<Delegate> call)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate h in handlers.GetInvocationList())
            {
                try
                {
                    call(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
