/*
 * Converts inputChinese to pinyin through a PronounceCore on the same object, then speaks it.
 * OnConvert stores the result for OnSpeak, while ConvertAndSpeak does both steps without storing
 * anything.
 */
using UnityEngine;

public class SpeakPronounce : MonoBehaviour {
    public string inputChinese;
    public string inputPinYin;

    private PronounceCore core;

    void Start() {
        core = GetComponent<PronounceCore>();
    }

    public void OnConvert() {
        inputPinYin = core.ConvertPinYin(inputChinese);
    }

    public void OnSpeak() {
        core.Speak(inputPinYin);
    }

    public void ConvertAndSpeak() {
        string input = core.ConvertPinYin(inputChinese);
        core.Speak(input);
    }
}
