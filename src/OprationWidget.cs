/*
 * Virtual joystick bound to one half of the screen. OnInBDown and OnInBUp, wired from UI events,
 * mark the knob as held. While it is held, Update tracks a touch on the widget's half and moves
 * the m_InB knob toward it within a radius. It reports direction, distance, light presses and
 * reaching the edge through the optional callbacks. The value returned by
 * OnDirectionChangedCallback decides which of the four arrow objects stays lit.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OprationWidget : MonoBehaviour {
    public enum Align
    {
        ALIGN_LEFT   = 0,
        ALIGN_RIGHT  = 1,
    }
	/// <summary>
	/// Unit vector from the m_OutB centre to the tracked touch, updated on each held frame
	/// including light presses.
	/// </summary>
	public Vector2 Direction;
    public GameObject m_InB;
    public GameObject m_OutB;

    public GameObject m_ArrowUp;
    public GameObject m_ArrowDown;
    public GameObject m_ArrowLeft;
    public GameObject m_ArrowRight;


    

	public CallbackOprate OnDirectionChangedCallback;
	public CallbackFloat OnDistanceCallback;
    public CallbackInt OnPressCallback;
    public Callback OnDistanceMaxCallback;

    /// <summary>
    /// Set from the knob's pointer events, and touches are ignored while it is false.
    /// </summary>
    private bool m_IsDown = false;
    public Align m_Align;

    void Start() {
        
    }
	
	void Update () {
        // If several touches lie on this widget's half, the last one in the list wins. A touch
        // exactly on the centre line matches neither half.
        int validTouchID = -1;
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch oneTouch  = Input.GetTouch(i);
            if (oneTouch.position.x > Screen.width / 2 && m_Align == Align.ALIGN_RIGHT)
                validTouchID = i;
            else if (oneTouch.position.x < Screen.width / 2 && m_Align == Align.ALIGN_LEFT)
                validTouchID = i;
        }
       
        if (m_IsDown && validTouchID != -1)
        {
            Touch oneTouch  = Input.GetTouch(validTouchID);
            // The offset is the touch's screen position minus m_OutB's transform position, using
            // only x and y.
            Vector2 deltaVecorInput = oneTouch.position - new Vector2 (m_OutB.transform.position.x, m_OutB.transform.position.y);
			Direction = deltaVecorInput.normalized;
 
            // Half the knob width is the travel limit. A 120-unit knob gives maxRadis 60, so
            // offsets under 20 count as a light press and offsets over 60 are clamped to 60.
            float maxRadis = GetInBSize().x / 2;
			float distance = deltaVecorInput.magnitude;
            // The raw distance is reported before the press and clamping checks, so it can exceed
            // maxRadis.
            if (OnDistanceCallback != null)
            {
                OnDistanceCallback(distance);
            }

            if(deltaVecorInput.magnitude < (maxRadis / 3)) {
                //Source is light touch
                if(OnPressCallback != null) {
                    OnPressCallback(1);
                }
                // A light press leaves the knob and arrows as they were.
                return;
            }

            if (deltaVecorInput.magnitude > maxRadis) {
                deltaVecorInput = Direction * maxRadis;
                if(OnDistanceMaxCallback != null) {
                    OnDistanceMaxCallback();
                }
            }

            m_InB.GetComponent<RectTransform>().localPosition = deltaVecorInput;

            if (OnDirectionChangedCallback != null) {
                // All arrows are hidden, then only the one matching the returned operation is
                // shown. Any other result leaves all four hidden.
                m_ArrowUp.SetActive(false);
                m_ArrowDown.SetActive(false);
                m_ArrowLeft.SetActive(false);
                m_ArrowRight.SetActive(false);
                Control.ShipOprate ret = OnDirectionChangedCallback(Direction, 1);
                switch (ret) {
                    case Control.ShipOprate.MOVE_UP:
                        m_ArrowUp.SetActive(true);
                        break;
                    case Control.ShipOprate.MOVE_DOWN:
                        m_ArrowDown.SetActive(true);
                        break;
                    case Control.ShipOprate.MOVE_LEFT:
                        m_ArrowLeft.SetActive(true);
                        break;
                    case Control.ShipOprate.MOVE_RIGHT:
                        m_ArrowRight.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
			
        }
	}
    public void OnInBDown(BaseEventData eventData) {
        m_IsDown = true;
    }

    public void OnInBUp(BaseEventData eventData) {
        // Releasing recentres the knob and lights all four arrows again.
        m_InB.transform.localPosition = new Vector3(0, 0, 0);
        m_IsDown = false;
        m_ArrowUp.SetActive(true);
        m_ArrowDown.SetActive(true);
        m_ArrowLeft.SetActive(true);
        m_ArrowRight.SetActive(true);
    }

    Vector2 GetInBSize() {
        return m_InB.GetComponent<RectTransform>().sizeDelta;
    }
}
