/*
 * Base for shop and sell list entries that opens a description panel after a press is held for
 * over one second, or at once on a click. Pointer down starts the hold timer and Update advances
 * it. Pointer up stops the hold. A click or multi-touch outside the UI closes the panel, and a
 * scroll wheel move restarts the count. Subclasses override onBuyClicked and the panel show and
 * hide hooks to fill the panel with their own data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CommodityBase: MonoBehaviour, IPointerEnterHandler,IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler{
	public GameObject m_DescriptionPanel;
	//按下时转为true，抬起或弹出描述后为false
	private bool m_IsHover = false;

	//悬停的计时器
	private float m_HoverTimeCount = 0f;

	// Use this for initialization
	protected void Start () {
			
	}

	protected virtual void Update() {
		if (this.m_IsHover) {
			this.m_HoverTimeCount += Time.deltaTime;
			// m_IsHover is cleared once the panel opens, so one long hold shows it a single time
			// rather than every frame.
			if (this.m_HoverTimeCount > 1f) {
				this.showDescritionPanel();
				this.m_IsHover = false;
			}
		}
		else {
			this.m_HoverTimeCount = 0f;
		}

		// Only clicks or multi-touch away from any UI element close the panel; clicks on UI are
		// left to the pointer handlers.
		if (!UtilsUnity.IsOnUI(Input.mousePosition)) {
			if (Input.touchCount > 1 || Input.GetMouseButtonDown(0)) {
				hideDescriptionPanel();
				m_IsHover = false;
				m_HoverTimeCount = 0;
			}
		}
		//鼠标滚轮滚动后，不再进入模拟点击状态
		if (Input.mouseScrollDelta != new Vector2(0, 0)) {
			m_HoverTimeCount = 0;
		}
	}
	public int m_CommodityID = -1;
	public virtual void onBuyClicked() {
	}
	public void OnPointerEnter(PointerEventData eventData) {
	}

	public void OnPointerExit(PointerEventData eventData) {
	}

	public void OnPointerDown(PointerEventData eventData) {
		hideDescriptionPanel();
		m_HoverTimeCount = 0;
		m_IsHover = true;
	}

	public void OnPointerUp(PointerEventData eventData) {
		m_IsHover = false;
	}

	protected virtual void showDescritionPanel() {
		if (this.m_DescriptionPanel == null) {
			return;
		}
		// The panel is placed beside the cursor, using its own size and right-bottom alignment,
		// before it is made visible.
		this.m_DescriptionPanel.GetComponent<RectTransform>().position = 
			UtilsUnity.GetPositionInScreen(Input.mousePosition, 
				this.m_DescriptionPanel.GetComponent<RectTransform>().sizeDelta,
				UtilsUnity.Align.ALIGN_RIGHT_BOTTOM);


		this.m_DescriptionPanel.SetActive(true);
	}

	protected virtual void hideDescriptionPanel() {
		if (this.m_DescriptionPanel == null) {
			return;
		}
		if (this.m_DescriptionPanel && this.m_DescriptionPanel.activeSelf == true) {
			this.m_DescriptionPanel.SetActive(false);
		}

	}

	//移动端悬浮
	public void OnPointerClick(PointerEventData eventData) {
		this.showDescritionPanel();
	}

}
