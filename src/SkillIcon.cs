/*
 * Shows the controlled ship's skill cooldown as a mask whose height shrinks as
 * SkillCoolingTimeCount approaches SkillCoolingTimeMax. A sound plays once when the skill becomes
 * ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIcon : MonoBehaviour {
    public Image Perview;
    public GameObject CoolingMask;
    public AudioSource m_CoolCompleteAudio;
    public Control m_Controle;

    private Ship m_Ship;
    private bool m_IsReady = true;
    void Start() {
        // The ship is read only here, so if none is set at Start, Update does nothing afterwards.
        m_Ship = m_Controle.ControlShp;
    }
	// Update is called once per frame
	void Update () {
        if (m_Ship == null) {
            return;
        }
        // Example: a count of 2 with a max of 8 gives a ratio of 0.25, so the mask covers 75% of
        // the icon height.
        float imask = 1.0f - Mathf.Clamp(m_Ship.SkillCoolingTimeCount / m_Ship.SkillCoolingTimeMax, 0.0f, 1.0f);
        Vector2 cMaskSizeDelta = CoolingMask.GetComponent<RectTransform>().sizeDelta;
        cMaskSizeDelta.y = GetComponent<RectTransform>().sizeDelta.y * imask;
        CoolingMask.GetComponent<RectTransform>().sizeDelta = cMaskSizeDelta;
        // m_IsReady starts true, so no sound plays if the skill is already ready on the first
        // frame. It plays only after a cooling period ends.
        if (imask == 0) {
            if(!m_IsReady) {
                m_IsReady = true;
                m_CoolCompleteAudio.Play();
            }
        } else {
            m_IsReady = false;
        }
    }
}
