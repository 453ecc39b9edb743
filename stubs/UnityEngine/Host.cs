// Plain stand-in of Unity's API for running the scripts without the engine. This file is the host's
// part, the only API that is not Unity's: the program that runs the game (or a test) plays the
// engine with it: runs frames, registers prefabs and scene builders, sets the input and reads the
// quit request.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }
        public static int QuitCode { get; set; }

        // One frame: Start where due, FixedUpdate (unless time is stopped), Update, the Rigidbody2D
        // step, audio and particle time, then the deferred destroys and a scene load asked for
        // during the frame.
        public static void RunFrame(float deltaTime)
        {
            if (Engine.s_InFrame)
            {
                throw new InvalidOperationException("RunFrame is already running.");
            }
            Engine.s_InFrame = true;
            try
            {
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.frameCount++;
                Engine.StartPass();
                if (Time.timeScale > 0f)
                {
                    Engine.Broadcast("FixedUpdate");
                }
                Engine.Broadcast("Update");
                Engine.StepComponents(Time.deltaTime, deltaTime);
                Engine.ProcessDestroys();
                Input.EndFrame();
            }
            finally
            {
                Engine.s_InFrame = false;
            }
            string scene = SceneManagement.SceneManager.s_Pending;
            if (scene != null)
            {
                SceneManagement.SceneManager.s_Pending = null;
                SceneManagement.SceneManager.Load(scene);
            }
        }

        // Resources.Load finds the asset at this path. A GameObject becomes a prefab: out of the
        // scene, active as an asset, sent no messages (build it inactive).
        public static void RegisterPrefab(string path, Object asset)
        {
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if ((object)go != null)
            {
                Engine.MakeAsset(go);
            }
            Resources.Register(path, asset);
        }

        // The builder that SceneManager.LoadScene(name) runs to make the scene's objects.
        public static void RegisterScene(string name, Action build)
        {
            SceneManagement.SceneManager.s_Builders[name] = build;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                Input.s_Keys.Add(key);
            }
            else
            {
                Input.s_Keys.Remove(key);
            }
        }

        public static void SetMouse(Vector3 position, bool leftButtonHeld)
        {
            Input.mousePosition = position;
            Input.s_Mouse = leftButtonHeld;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.s_Touches = touches ?? new Touch[0];
        }

        // The wheel's movement for the next frame only.
        public static void SetScrollDelta(Vector2 delta)
        {
            Input.mouseScrollDelta = delta;
        }
    }
}
