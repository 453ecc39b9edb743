// Stands in for the outside PronounceCore that SpeakPronounce.cs uses beside the PinYinSpell code:
// ConvertPinYin hands on to ICU's "Han-Latin; Latin-ASCII" transliterator in the machine's libicu
// (the one .NET itself loads), and Speak, a voice device in the original, is a plain stand-in
// that sounds one short tone per syllable through the AudioSource on the same object.
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class PronounceCore : MonoBehaviour
{
    private const string TRANSLITERATOR_ID = "Han-Latin; Latin-ASCII";
    private const int U_BUFFER_OVERFLOW_ERROR = 15;
    private const int SAMPLE_RATE = 16000;
    private const float SYLLABLE_SECONDS = 0.2f;
    private const float GAP_SECONDS = 0.05f;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate IntPtr OpenU(IntPtr id, int idLength, int direction, IntPtr rules, int rulesLength, IntPtr parseError, ref int status);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void TransUChars(IntPtr trans, IntPtr text, ref int textLength, int textCapacity, int start, ref int limit, ref int status);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void Close(IntPtr trans);

    private static bool s_Loaded;
    private static OpenU s_OpenU;
    private static TransUChars s_TransUChars;
    private static Close s_Close;

    /// <summary>
    /// The pinyin of the text without tone marks, e.g. 你好 gives "ni hao"; other characters pass
    /// through. Without ICU the text comes back unchanged, with a warning.
    /// </summary>
    public string ConvertPinYin(string chinese)
    {
        if (string.IsNullOrEmpty(chinese))
        {
            return chinese;
        }
        if (!LoadIcu())
        {
            Debug.LogWarning("PronounceCore: libicui18n not found, text left as it is");
            return chinese;
        }
        return Transliterate(chinese);
    }

    /// <summary>
    /// Plays one tone per space-separated syllable, its pitch taken from the syllable's letters,
    /// with a short pause between them. Empty input plays nothing.
    /// </summary>
    public void Speak(string pinyin)
    {
        if (string.IsNullOrEmpty(pinyin))
        {
            return;
        }
        string[] syllables = pinyin.Split(new char[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        if (syllables.Length == 0)
        {
            return;
        }

        int toneSamples = (int)(SYLLABLE_SECONDS * SAMPLE_RATE);
        int gapSamples = (int)(GAP_SECONDS * SAMPLE_RATE);
        float[] data = new float[syllables.Length * (toneSamples + gapSamples)];
        for (int i = 0; i < syllables.Length; i++)
        {
            float frequency = SyllableFrequency(syllables[i]);
            int offset = i * (toneSamples + gapSamples);
            for (int j = 0; j < toneSamples; j++)
            {
                // A short fade at both ends keeps the tones from clicking.
                float envelope = Mathf.Min(1.0f, Mathf.Min(j, toneSamples - j) / (SAMPLE_RATE * 0.01f));
                data[offset + j] = 0.5f * envelope * Mathf.Sin(2 * Mathf.PI * frequency * j / SAMPLE_RATE);
            }
        }

        AudioClip clip = AudioClip.Create(pinyin, data.Length, 1, SAMPLE_RATE, false);
        clip.SetData(data, 0);

        AudioSource source = GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        source.Stop();
        source.clip = clip;
        source.Play();
    }

    /// <summary>
    /// 200 to 400 Hz, the same for the same syllable.
    /// </summary>
    private static float SyllableFrequency(string syllable)
    {
        int sum = 0;
        for (int i = 0; i < syllable.Length; i++)
        {
            sum += syllable[i];
        }
        return 200 + (sum % 21) * 10;
    }

    private static string Transliterate(string text)
    {
        int status = 0;
        IntPtr id = Marshal.StringToHGlobalUni(TRANSLITERATOR_ID);
        // UParseError is 72 bytes; some room to spare.
        IntPtr parseError = Marshal.AllocHGlobal(128);
        IntPtr trans = s_OpenU(id, TRANSLITERATOR_ID.Length, 0, IntPtr.Zero, 0, parseError, ref status);
        Marshal.FreeHGlobal(parseError);
        Marshal.FreeHGlobal(id);
        if (status > 0 || trans == IntPtr.Zero)
        {
            Debug.LogWarning("PronounceCore: transliterator not opened, ICU error " + status);
            return text;
        }

        try
        {
            int capacity = System.Math.Max(64, text.Length * 8);
            while (true)
            {
                IntPtr buffer = Marshal.AllocHGlobal(capacity * 2);
                try
                {
                    Marshal.Copy(text.ToCharArray(), 0, buffer, text.Length);
                    int length = text.Length;
                    int limit = text.Length;
                    status = 0;
                    s_TransUChars(trans, buffer, ref length, capacity, 0, ref limit, ref status);
                    if (status == U_BUFFER_OVERFLOW_ERROR)
                    {
                        capacity = System.Math.Max(capacity * 2, length + 1);
                        continue;
                    }
                    if (status > 0)
                    {
                        Debug.LogWarning("PronounceCore: transliteration failed, ICU error " + status);
                        return text;
                    }
                    return Marshal.PtrToStringUni(buffer, length);
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
        }
        finally
        {
            s_Close(trans);
        }
    }

    /// <summary>
    /// Finds libicui18n as .NET's globalization does: the versioned library file, and the
    /// exports under their version suffix (utrans_openU_72) or, on builds without it, plain.
    /// </summary>
    private static bool LoadIcu()
    {
        if (s_Loaded)
        {
            return s_OpenU != null;
        }
        s_Loaded = true;

        for (int version = 90; version >= 50; version--)
        {
            IntPtr library;
            if (!NativeLibrary.TryLoad("libicui18n.so." + version, out library))
            {
                continue;
            }
            string[] suffixes = { "_" + version, "" };
            foreach (string suffix in suffixes)
            {
                IntPtr open, trans, close;
                if (NativeLibrary.TryGetExport(library, "utrans_openU" + suffix, out open) &&
                    NativeLibrary.TryGetExport(library, "utrans_transUChars" + suffix, out trans) &&
                    NativeLibrary.TryGetExport(library, "utrans_close" + suffix, out close))
                {
                    s_OpenU = Marshal.GetDelegateForFunctionPointer<OpenU>(open);
                    s_TransUChars = Marshal.GetDelegateForFunctionPointer<TransUChars>(trans);
                    s_Close = Marshal.GetDelegateForFunctionPointer<Close>(close);
                    return true;
                }
            }
        }
        return false;
    }
}
