/*
 * Sets the settings toggles from Player and screen state in Start, and writes each change back to
 * Player.Instance or the screen.
 */
using UnityEngine;
using UnityEngine.UI;

class SettingPanel : MonoBehaviour {
	public Toggle FullScreen;
	public Toggle EasyOpration;
    public Toggle AudioToggle;

	private float m_UIScale = -1f;
	// Use this for initialization
	void Start () 
	{
		FullScreen.isOn =  Screen.fullScreen;
		EasyOpration.isOn = Player.Instance.m_EasyOperation;
        // The audio toggle is inverted: on means sound off, and OnShutupChanged reverses it the
        // same way.
        AudioToggle.isOn = !Player.Instance.OpenAudio;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnFullScreenChanged(bool value)
	{
		if(value)
		{
			Screen.SetResolution(1920 , 1080 ,true);
		}
		else
		{
			Screen.SetResolution(1280 ,720 , false);
		}
	}

    public void OnShutupChanged(bool value)
    {
        Player.Instance.OpenAudio = !value;
    }

	public void OnUIScaleChanged(float value)
	{
		// The value is only staged here; Player.m_UIScale changes when confirm is clicked, and
		// reset writes -1.
		m_UIScale = value;
	}

	public void OnConfrimClicked()
	{
		Player.Instance.m_UIScale = m_UIScale;
	}

	public void OnUIScaleReset()
	{
		Player.Instance.m_UIScale = -1f;
	}

	public void OnEasyOperationChanged(bool value)
	{
		Player.Instance.m_EasyOperation = value;
	}
}
