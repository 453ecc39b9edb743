using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音池. Sound objects kept by their resource path. PlaySound takes one, places and plays it;
/// its SoundFunction sends it back with Recycle when the clip has ended.
/// </summary>
public class SoundsPool : Pool
{
    private static SoundsPool m_Instance;

    /// <summary>
    /// Every object handed out, with the path it came from.
    /// </summary>
    private Dictionary<GameObject, string> m_Paths = new Dictionary<GameObject, string>(ReferenceEqualityComparer.Instance);

    public static SoundsPool get()
    {
        if (m_Instance == null)
        {
            m_Instance = new SoundsPool();
        }
        return m_Instance;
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
    /// Plays the sound at path from position. volume runs from 0 to 100.
    /// </summary>
    public void PlaySound(string path, Vector3 position, float volume)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        AudioSource source = GetSource(path);
        if (!source)
        {
            return;
        }
        // A source with nothing to play would never report the end of playback.
        if (!source.clip)
        {
            Recycle(source.gameObject);
            return;
        }

        SoundFunction soundFunction = source.GetComponent<SoundFunction>();
        if (!soundFunction)
        {
            soundFunction = source.gameObject.AddComponent<SoundFunction>();
        }
        soundFunction.m_SoundPath = path;

        source.transform.position = position;
        source.volume = Mathf.Clamp01(volume / 100f);
        source.Play();
    }

    /// <summary>
    /// Hides go and keeps it for the next sound of its path. False when go is not the pool's.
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

    /// <summary>
    /// A pooled source woken up, or a new copy of the AudioSource prefab at path.
    /// </summary>
    private AudioSource GetSource(string path)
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
                    return pooled.GetComponent<AudioSource>();
                }
            }
        }

        AudioSource perfab = Resources.Load<AudioSource>(path);
        if (!perfab)
        {
            return null;
        }
        AudioSource source = Object.Instantiate(perfab);
        m_Paths[source.gameObject] = path;
        return source;
    }
}
