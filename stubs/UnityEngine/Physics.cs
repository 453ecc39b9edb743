// Plain stand-in of Unity's API for running the scripts without the engine: 2D bodies, colliders and
// ray casts. There is no collision detection; the host delivers contacts with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        [NonSerialized] Vector2 m_Force;

        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        [field: NonSerialized] public Vector2 velocity { get; set; }
        [field: NonSerialized] public float angularVelocity { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                m_Force += force;
            }
        }

        // One step as Box2D takes it: forces, then damping, then the move.
        internal override void FrameStep(float deltaTime, float unscaledDeltaTime)
        {
            // Unity's Rigidbody2D also applies gravity (gravityScale is 1 by default) and steps on
            // the fixed timestep. This stub adds no gravity and moves the body once per frame by
            // deltaTime.
            velocity = (velocity + m_Force / mass * deltaTime) * (1f / (1f + deltaTime * drag));
            angularVelocity *= 1f / (1f + deltaTime * angularDrag);
            m_Force = Vector2.zero;
            Transform t = transform;
            t.position += (Vector3)(velocity * deltaTime);
            if (angularVelocity != 0f)
            {
                t.rotation = Quaternion.AngleAxis(angularVelocity * deltaTime, Vector3.forward) * t.rotation;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        internal virtual float WorldRadius => 0f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    // Ray casts treat a box as the circle through its corners.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(size.x * s.x, size.y * s.y).magnitude * 0.5f;
            }
        }
    }

    /// <summary>
    /// This class is empty in the stub. Unity's Collision2D carries the other collider, the contact
    /// points and the relative velocity.
    /// </summary>
    public class Collision2D
    {
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Vector2 normal { get; }
        public float distance { get; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] s_Layers = new string[32];

        static LayerMask()
        {
            // The layer table is fixed here, whereas Unity reads layer names from the project's
            // settings.
            string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
                "Ship", "Shild", "Missile", "Bullet", "Item" };
            Array.Copy(names, s_Layers, names.Length);
        }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Layers, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Hits of the scene's enabled colliders (triggers too) on the layers of the mask, nearest
        // first. A ray starting inside a collider hits it at the origin.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            if (dir == Vector2.zero)
            {
                return hits.ToArray();
            }
            foreach (Collider2D c in Engine.FindAll<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector2 center = c.transform.position;
                float r = c.WorldRadius;
                Vector2 m = origin - center;
                float b = Vector2.Dot(m, dir);
                float k = m.sqrMagnitude - r * r;
                float t = 0f;
                if (k > 0f)
                {
                    float disc = b * b - k;
                    if (b > 0f || disc < 0f)
                    {
                        continue;
                    }
                    t = -b - (float)Math.Sqrt(disc);
                }
                if (t > distance)
                {
                    continue;
                }
                Vector2 point = origin + dir * t;
                Vector2 normal = k > 0f ? (point - center).normalized : -dir;
                hits.Add(new RaycastHit2D(c, point, normal, t));
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
