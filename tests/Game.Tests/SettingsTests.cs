/*
 * Builds the settings panel with its toggles, slider and buttons wired to the panel's handlers,
 * then checks screen mode, easy operation, audio and canvas scale. LoadSettings stores the canvas,
 * slider and buttons in static fields for the test body. Screen resolution and audio are global,
 * so each test puts them back in finally through RestoreScreenAndAudio.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    private static Canvas m_Canvas;
    private static Slider m_Scale;
    private static Button m_Confirm;
    private static Button m_Reset;

    /// <summary>
    /// The settings panel as the scene holds it: its toggles, slider and buttons wired to it.
    /// </summary>
    private static SettingPanel LoadSettings()
    {
        SettingPanel panel = null;
        World.Load(() =>
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
            m_Canvas = canvas.GetComponent<Canvas>();
            panel = World.Add<SettingPanel>("SettingPanel", p =>
            {
                p.FullScreen = World.Add<Toggle>("FullScreen", null, p.gameObject);
                p.EasyOpration = World.Add<Toggle>("EasyOpration", null, p.gameObject);
                p.AudioToggle = World.Add<Toggle>("AudioToggle", null, p.gameObject);
                p.FullScreen.onValueChanged.AddListener(p.OnFullScreenChanged);
                p.EasyOpration.onValueChanged.AddListener(p.OnEasyOperationChanged);
                p.AudioToggle.onValueChanged.AddListener(p.OnShutupChanged);
                // The UI scale slider runs from 0.5 to 3.
                m_Scale = World.Add<Slider>("UIScale", s => { s.minValue = 0.5f; s.maxValue = 3; }, p.gameObject);
                m_Scale.onValueChanged.AddListener(p.OnUIScaleChanged);
                m_Confirm = World.Add<Button>("Confirm", null, p.gameObject);
                m_Confirm.onClick.AddListener(p.OnConfrimClicked);
                m_Reset = World.Add<Button>("Reset", null, p.gameObject);
                m_Reset.onClick.AddListener(p.OnUIScaleReset);
            }, canvas);
        });
        World.Frames(1);
        return panel;
    }

    private static void RestoreScreenAndAudio()
    {
        Screen.SetResolution(1280, 720, false);
        Player.Instance.OpenAudio = true;
    }

    [Fact]
    public void SettingsChangeScreenOperationSoundAndUIScale()
    {
        World.Reset();
        try
        {
            SettingPanel panel = LoadSettings();
            Assert.False(panel.FullScreen.isOn);
            // The audio toggle starts off while audio is on: turning it on goes to
            // OnShutupChanged, which turns OpenAudio off and pauses the listener.
            Assert.False(panel.AudioToggle.isOn);

            panel.FullScreen.isOn = true;
            panel.EasyOpration.isOn = true;
            panel.AudioToggle.isOn = true;
            World.Frames(1);
            Assert.True(Screen.fullScreen);
            // Full screen switches to a 1920-wide screen, and the canvas scale becomes 2.
            Assert.Equal(1920, Screen.width);
            Assert.Equal(2f, m_Canvas.scaleFactor);
            Assert.True(Player.Instance.m_EasyOperation);
            Assert.False(Player.Instance.OpenAudio);
            Assert.True(AudioListener.pause);

            // Moving the slider alone does not change the canvas; the value is applied only when
            // Confirm is clicked.
            m_Scale.value = 1.5f;
            World.Frames(1);
            Assert.Equal(2f, m_Canvas.scaleFactor);
            m_Confirm.onClick.Invoke();
            World.Frames(1);
            Assert.Equal(1.5f, m_Canvas.scaleFactor);

            // Reset stores -1 as the player's scale, and back in a 1280-wide window the canvas
            // scale returns to 1.
            m_Reset.onClick.Invoke();
            panel.FullScreen.isOn = false;
            World.Frames(1);
            Assert.Equal(-1f, Player.Instance.m_UIScale);
            Assert.Equal(1280, Screen.width);
            Assert.Equal(1f, m_Canvas.scaleFactor);
        }
        finally
        {
            RestoreScreenAndAudio();
        }
    }

    [Fact]
    public void CanvasScaleIsOneOnlyBelow1920By1080AndThePlayersScaleWins()
    {
        World.Reset();
        try
        {
            World.Load(() => m_Canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>());
            // The scale is 2 when either the width reaches 1920 or the height reaches 1080. It is
            // 1 only when both are below, so 1919 by 1079 gives 1 while 1920 by 900 and 1000 by
            // 1080 give 2.
            int[,] sizes = { { 1920, 900 }, { 1000, 1080 }, { 1919, 1079 } };
            float[] scales = { 2, 2, 1 };
            for (int i = 0; i < scales.Length; i++)
            {
                Screen.SetResolution(sizes[i, 0], sizes[i, 1], false);
                World.Frames(1);
                Assert.Equal(scales[i], m_Canvas.scaleFactor);
            }

            // A player scale other than -1 replaces the screen-size rule, so 0.8 is used as it is.
            Player.Instance.m_UIScale = 0.8f;
            World.Frames(1);
            Assert.Equal(0.8f, m_Canvas.scaleFactor);
        }
        finally
        {
            RestoreScreenAndAudio();
        }
    }
}
