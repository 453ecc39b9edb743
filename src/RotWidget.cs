/*
 * Feeds a rotation slider into AndroidControlePanel.OnRotChanged every frame, snapping it to zero
 * while not pressed so rotation stops on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

class RotWidget : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	private bool m_IsFoucs = false;
	public UnityEngine.UI.Slider m_Slider;
	public AndroidControlePanel m_AndroidPanel;

	void Awake () {
	}

	void Start () {
	}

	void Update() {
		if (m_Slider) {
			if (!m_IsFoucs) {
				// Zero falls inside OnRotChanged's dead zone, so no rotation is sent.
				m_Slider.value = 0;
			}
			m_AndroidPanel.OnRotChanged(m_Slider.value);
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		m_IsFoucs = true;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		m_IsFoucs = false;
	}
}
