/*
 * Watches this object's AudioSource and hands the object back to the sound pool once a clip that
 * was seen playing has stopped.
 */
using UnityEngine;


//播放结束后回收。一般1s后就回掉
public class SoundFunction : MonoBehaviour {
    public string m_SoundPath;
    private bool IsPlaying;

    void Start () {
            
	}
	
	void Update () {
		AudioSource audioSource = GetComponent<AudioSource>();
        if (null == audioSource) {
            return;
        }

        if (audioSource.isPlaying) {
            IsPlaying = true;
        } else {
            // The flag makes recycling happen once per playback, and never before the clip first
            // starts.
            if ( IsPlaying ) {
                IsPlaying = false;
                SoundsPool.get().Recycle(gameObject);
            }
        }
	}
}
