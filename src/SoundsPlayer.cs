using System.Collections.Generic;
using UnityEngine;


public class SoundsPlayer : MonoBehaviour
{
    public List<AudioSource> m_Audios = new List<AudioSource>();
    public bool WakePlay;

    // Start is called before the first frame update
    void Start()
    {
        if (WakePlay)
        {
            Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Play()
    {
        // Picks one clip at random; an empty list throws here.
        int index = Random.Range(0, m_Audios.Count);
        if (m_Audios[index])
        {
            m_Audios[index].Play();
        }
    }
}
