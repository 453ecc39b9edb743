using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 子弹池. Projectiles kept by their resource path: GetObject hands one out, Recycle hides it and
/// files it back. Objects the pool never handed out are refused, and their owner destroys them.
/// </summary>
public class BulletPool : Pool
{
    private static BulletPool m_Instance;

    /// <summary>
    /// Every object handed out, with the path it came from.
    /// </summary>
    private Dictionary<GameObject, string> m_Paths = new Dictionary<GameObject, string>(ReferenceEqualityComparer.Instance);

    public static BulletPool Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new BulletPool();
            }
            return m_Instance;
        }
    }

    public static BulletPool get()
    {
        return Instance;
    }

    /// <summary>
    /// Forgets objects destroyed with the last scene.
    /// </summary>
    public override void Init()
    {
        List<GameObject> destroyed = new List<GameObject>();
        foreach (GameObject go in m_Paths.Keys)
        {
            if (!go)
            {
                destroyed.Add(go);
            }
        }
        foreach (GameObject go in destroyed)
        {
            m_Paths.Remove(go);
        }
    }

    /// <summary>
    /// An active object for path: a pooled one woken up, or a new copy of the prefab at path.
    /// Null when there is no prefab.
    /// </summary>
    public GameObject GetObject(string path)
    {
        List<GameObject> list;
        if (m_Pool.TryGetValue(path, out list))
        {
            while (list.Count > 0)
            {
                GameObject pooled = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                if (pooled)
                {
                    pooled.SetActive(true);
                    return pooled;
                }
            }
        }

        GameObject perfab = Resources.Load<GameObject>(path);
        if (!perfab)
        {
            return null;
        }
        GameObject go = Object.Instantiate(perfab);
        m_Paths[go] = path;
        return go;
    }

    /// <summary>
    /// Hides go and keeps it for the next GetObject of its path. False when go is not the pool's.
    /// </summary>
    public bool Recycle(GameObject go)
    {
        string path;
        if (!go || !m_Paths.TryGetValue(go, out path))
        {
            return false;
        }
        List<GameObject> list;
        if (!m_Pool.TryGetValue(path, out list))
        {
            list = new List<GameObject>();
            m_Pool[path] = list;
        }
        go.SetActive(false);
        // Compared by reference: a second Recycle of the same object keeps one entry.
        if (!list.Exists(pooled => object.ReferenceEquals(pooled, go)))
        {
            list.Add(go);
        }
        return true;
    }
}
