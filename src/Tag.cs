/*
 * Pins a UI marker over a world object and shows its distance from the player's current ship. Each
 * frame it hides the icon when nothing is bound, including when the object has been destroyed.
 * Otherwise it converts the object's world position to screen space through the main camera and
 * then into canvas units.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tag : MonoBehaviour {
    public enum Style {
        STYEL_DEFUALT
    }
    public Style m_Style;
    public GameObject m_BindObj;
    public Image m_Icon;
    public Text m_DistanceL;
  

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (!m_BindObj) {
            if (m_Icon.gameObject.activeSelf) {
                m_Icon.gameObject.SetActive(false);
            }
            return;
        }
        if (!m_Icon.gameObject.activeSelf) {
            m_Icon.gameObject.SetActive(true);
        }

        RectTransform rt = GetComponent<RectTransform>();
        Vector3 position = UtilsUnity.GetPositionInScreen(Camera.main.WorldToScreenPoint(m_BindObj.transform.position), rt.sizeDelta, UtilsUnity.Align.ALIGN_LEFT_TOP);
        float curscale = 1f;
        Canvas canvas = UtilsUnity.GetCanvas();
        // The position is divided by the canvas scale factor; with a factor of 2, (800, 400)
        // becomes (400, 200). With no canvas or a zero factor it is left unchanged.
        if (canvas && canvas.scaleFactor > 0) {
            curscale = 1f / canvas.scaleFactor;
        }
        position *= curscale;
        
        rt.anchoredPosition = position;

        Ship player = Player.Instance.GetCurrentShip();
        if (m_DistanceL && player) {
            m_DistanceL.text = "距离：" + ((player.transform.position - m_BindObj.transform.position).magnitude).ToString("f2") + "km";
        }
    }

   
}
