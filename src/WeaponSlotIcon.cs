/*
 * Displays one weapon slot in the battle HUD: the weapon's preview sprite, a cooldown mask scaled
 * to the icon height and, for UAV weapons, a row of up to nine count icons. Assigning Slot loads
 * the sprite and builds the hidden UAV icons. Update then recomputes the mask each frame and
 * refreshes the UAV row when CurrentNumberOfUAV changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponSlotIcon : MonoBehaviour {
    public UnityEngine.UI.Image Perview;
    public GameObject CoolingMask;
    public GameObject UAVNIconPerfab;
    public GameObject UAVNIconListParentObj;
    private List<GameObject> UAVNIconList = new List<GameObject>();
    private int m_CurrentUAVNumber = 0;
    private WeaponSlot m_Slot;
    public WeaponSlot Slot {
        get {
            return m_Slot;
        }
        set {
            m_Slot = value;
            // Nothing is loaded unless the Perview image, the slot and its weapon are all present.
            if (Perview != null && m_Slot != null && m_Slot.m_Weapon != null) {
                Perview.sprite = Resources.Load<Sprite>(m_Slot.m_Weapon.Perview);
                // The Count check builds the nine icons only once, even if Slot is assigned again.
                if(m_Slot.m_Weapon as UAV != null && UAVNIconList.Count == 0) {
                    for(int i = 0;i < 9; ++i) {
                        GameObject UAVNIcon = Instantiate(UAVNIconPerfab);
                        UAVNIconList.Add(UAVNIcon);
                        UAVNIcon.transform.SetParent(UAVNIconListParentObj.transform);
                        UAVNIcon.transform.localScale = new Vector3(1,1,1); ;
                        UAVNIcon.SetActive(false);
                    }
                }
            }
        }
    }
	void Start() {
	}

	// Update is called once per frame
	void Update () {
		if (null == m_Slot || m_Slot.m_Weapon == null ) {
			return;
		}
		// Example: ShutCooling 0.5 with ShutVelocity 2 gives 0.25, so the mask covers 75%. When
		// m_FireReady is set, the added 1 reaches the clamp's upper bound for any non-negative
		// ratio and hides the mask.
		float imask = 1.0f - Mathf.Clamp (m_Slot.ShutCooling / m_Slot.m_Weapon.ShutVelocity + (m_Slot.m_FireReady?1:0), 0.0f, 1.0f);
		Vector2 cMaskSizeDelta = CoolingMask.GetComponent<RectTransform> ().sizeDelta;
        cMaskSizeDelta.y = GetComponent<RectTransform>().sizeDelta.y * imask;
		CoolingMask.GetComponent<RectTransform> ().sizeDelta = cMaskSizeDelta;

        UAV uav = m_Slot.m_Weapon as UAV;
        if(uav != null) {
            // The field starts at 0, so a UAV count of 0 causes no refresh, which matches the
            // icons being created hidden.
            if(m_CurrentUAVNumber != uav.CurrentNumberOfUAV) {
                m_CurrentUAVNumber = uav.CurrentNumberOfUAV;
                SetUAVNumberShow(m_CurrentUAVNumber);
            }
        } 
	}
    private void SetUAVNumberShow(int number) {
        for(int i = 0; i < UAVNIconList.Count; ++i) {
            // Counts above nine show all nine icons, and zero or a negative count hides every
            // icon.
            if( i < number) {
                UAVNIconList[i].SetActive(true);
            } else {
                UAVNIconList[i].SetActive(false);
            }
        } 
    }
}
