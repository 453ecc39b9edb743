// Plain stand-in of Unity's API for running the scripts without the engine: cameras, renderers,
// particles, canvases and art assets hold their data; nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Sprite() { }
    }

    public class Material : Object
    {
        Material() { }

        public Color color { get; set; } = Color.white;
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { m_Name = name; }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // The enabled camera tagged MainCamera, else the first enabled camera of the scene.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Engine.FindAll<Camera>())
                {
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    if (c.enabled && first == null)
                    {
                        first = c;
                    }
                }
                return first;
            }
        }

        // An orthographic projection onto the screen, in pixels; z is the distance in front.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3((p.x / halfWidth + 1f) * 0.5f * Screen.width, (p.y / halfHeight + 1f) * 0.5f * Screen.height, p.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public int numCapVertices { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;

        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }
    }

    public class ParticleSystem : Component
    {
        bool m_Loop = true;
        float m_Duration = 5f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Time;

        // A handle on the system: writes through a copy reach it, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying => m_Playing;

        public void Play()
        {
            m_Playing = true;
            m_Time = 0f;
        }

        public void Stop() { m_Playing = false; }

        // A system that does not loop stops once its duration has run (the particles' own life is not kept).
        internal override void FrameStep(float deltaTime, float unscaledDeltaTime)
        {
            if (m_Playing && !m_Loop)
            {
                m_Time += deltaTime;
                m_Playing = m_Time < m_Duration;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }
}
