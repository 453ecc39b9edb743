/*
 * Builds the in-battle weapon HUD. Awake collects the four group containers, clears their
 * placeholder children and hides them. Assigning Ship then creates one WeaponSlotIcon per weapon
 * slot inside the container matching its weapon group and shows that container. The mother-ship
 * panel is shown only when the ship is a MotherShip. Awake must run before Ship is set, since the
 * setter indexes m_Groups.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightPanel : MonoBehaviour {
	public GameObject m_Group1;
	public GameObject m_Group2;
	public GameObject m_Group3;
	public GameObject m_Group4;
	public GameObject m_MotherShipUI;
	public Control m_Controle;
	
	public GameObject m_WeaponSlotIconPerfab;
	private Ship m_Ship;
    public Ship Ship { get { return m_Ship;  }
        set {
            m_Ship = value;
            foreach (WeaponSlot slot in m_Ship.m_WeaponSlots){
				GameObject weaponSlotGO = GameObject.Instantiate(m_WeaponSlotIconPerfab);
				weaponSlotGO.GetComponent<WeaponSlotIcon>().Slot = slot;
				// WeaponGroup is 1-based, so group 1 goes into m_Group1 at index 0.
				int groupID =  slot.WeaponGroup - 1;
				m_Groups[groupID].SetActive(true);
				if (groupID < 4) {
					weaponSlotGO.transform.SetParent(m_Groups[groupID].transform);
					// Reparenting keeps world scale, so the local scale is reset to 1.
					weaponSlotGO.transform.localScale = new Vector3(1, 1, 1);
				}
            }
			
			if(m_Ship as MotherShip != null) {
				m_MotherShipUI.SetActive(true);
			} else { 
				m_MotherShipUI.SetActive(false);
			}

        }
    }
	private List<GameObject> m_Groups = new List<GameObject>();
	void Awake(){
		m_Groups.Add (m_Group1);
		m_Groups.Add (m_Group2);
		m_Groups.Add (m_Group3);
		m_Groups.Add (m_Group4);
		for (int i = 0; i < m_Groups.Count; ++i) {
			// Destroy is deferred to the end of the frame, so childCount and the indices stay
			// stable during this loop.
			for (int j = 0;j < m_Groups[i].transform.childCount;++j) {
				Destroy(m_Groups[i].transform.GetChild(j).gameObject);
			}
		}
		m_Group1.SetActive (false);
		m_Group2.SetActive (false);
		m_Group3.SetActive (false);
		m_Group4.SetActive (false);
	}
	// Update is called once per frame
	void Update () {
	}
	public void OnPullHook() {

	}
}
