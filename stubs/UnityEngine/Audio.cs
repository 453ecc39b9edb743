// Plain stand-in of Unity's API for running the scripts without the engine: audio clips and sources
// keep their data and playing time; nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] m_Data;

        // A blank clip lasts 0.5 s.
        public int samples { get; private set; } = 22050;
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>
        /// The stream argument is ignored in this stub, while Unity uses it to make a streamed
        /// clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency };
            clip.m_Name = name;
            return clip;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null)
            {
                return false;
            }
            if (m_Data == null)
            {
                m_Data = new float[samples * channels];
            }
            int start = offsetSamples * channels;
            Array.Copy(data, 0, m_Data, start, Math.Max(0, Math.Min(data.Length, m_Data.Length - start)));
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Time;

        public AudioClip clip { get; set; }
        /// <summary>
        /// volume keeps any value here, while Unity clamps AudioSource.volume to the range 0 to 1.
        /// </summary>
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public bool isPlaying => m_Playing;

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Playing)
            {
                m_Time = 0f;
            }
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
        }

        // Playing time runs in real time; a clip that ends stops the source unless it loops.
        internal override void FrameStep(float deltaTime, float unscaledDeltaTime)
        {
            if (!isActiveAndEnabled)
            {
                Stop();
                return;
            }
            if (!m_Playing)
            {
                return;
            }
            float length = clip == null ? 0f : clip.length;
            m_Time += unscaledDeltaTime;
            if (length <= 0f || (m_Time >= length && !loop))
            {
                m_Playing = false;
                m_Time = 0f;
            }
            else if (m_Time >= length)
            {
                m_Time %= length;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
