/*
 * Checks that SpeakPronounce converts Chinese text to spaced pinyin and plays a clip named after
 * that pinyin, 4 × 0.25 s long for four syllables.
 */
using UnityEngine;
using Xunit;

public class SpeechTests
{
    [Fact]
    public void SpeakPronounceConvertsChineseToPinyinAndSpeaksIt()
    {
        World.Reset();
        World.Load();
        SpeakPronounce speaker = World.Add<SpeakPronounce>("Speaker", s =>
        {
            s.gameObject.AddComponent<PronounceCore>();
            s.inputChinese = "你好，船长";
        });
        World.Frames(1);

        speaker.OnConvert();
        Assert.Equal("ni hao, chuan zhang", speaker.inputPinYin);
        speaker.OnSpeak();
        AudioSource voice = speaker.GetComponent<AudioSource>();
        Assert.True(voice.isPlaying);
        Assert.Equal(speaker.inputPinYin, voice.clip.name);
        Assert.Equal(4 * 0.25f, voice.clip.length, 3);

        // ConvertAndSpeak plays the clip for the new text but leaves inputPinYin unchanged, and
        // that clip stops within 40 frames.
        speaker.inputChinese = "开火";
        speaker.ConvertAndSpeak();
        Assert.Equal("ni hao, chuan zhang", speaker.inputPinYin);
        Assert.Equal("kai huo", voice.clip.name);
        World.Frames(40);
        Assert.False(voice.isPlaying);
    }
}
