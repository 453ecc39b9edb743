/*
 * Fills a ship stats panel: assigning the Ship property copies the ship's structure, electric,
 * detection, mass, speed, weapon slot and description values into the linked Text labels, and
 * assigning null writes "none" into most of them. Nothing runs per frame, so the panel changes
 * only when a ship is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipDescriptionPanel : MonoBehaviour {
    public Text m_Name2;
    public Text m_StructL;
    public Text m_ElectircL;
    public Text m_ElectircIncrementL;
    public Text m_MassL;
    public Text m_PurityL;
    public Text m_DetectRangeL;
    public Text m_ImpetusL;
    public Text m_AngleImpetusL;
    public Text m_WeaponSlotsL;
    public Text m_DescriptionL;

    public GameObject m_NameO;
    public GameObject m_StructO;
    public GameObject m_ElectircO;
    public GameObject m_ElectircIncrementO;
    public GameObject m_MassO;
    public GameObject m_PurityO;
    public GameObject m_DetectRangeO;
    public GameObject m_ImpetusO;
    public GameObject m_AngleImpetusO;
    public GameObject m_WeaponSlotsO;
    public GameObject m_DescriptionO;


    private Ship m_Ship;
    public Ship Ship {
        // The purity row is hidden first and shown again only for a Stone, so switching from a
        // Stone to another ship does not leave a stale purity value on screen.
        set {
            m_Ship = value;
            if (m_Ship) {
                m_PurityO.SetActive(false);
                Stone stone = m_Ship as Stone;
                if (stone) {
                    m_PurityO.SetActive(true);
                    m_PurityL.text = stone.m_Purity.ToString("F2");
                }
                m_Name2.text = m_Ship.m_ShipStruct.m_Name;
                m_StructL.text = m_Ship.m_ShipStruct.m_StructurePointMax.ToString();
                m_ElectircL.text = m_Ship.m_ShipStruct.m_ElectricMax.ToString();
                m_ElectircIncrementL.text = m_Ship.m_ShipStruct.m_ElectricIncrement.ToString() + "/s";
                // Detection range is shown multiplied by 100, so a DetectRange of 1.5 reads 150.
                m_DetectRangeL.text = (m_Ship.m_ShipStruct.DetectRange * 100).ToString();
                m_MassL.text = m_Ship.GetComponent<Rigidbody2D>().mass.ToString("F2");
                m_ImpetusL.text = m_Ship.m_ShipStruct.VelocityMax.ToString();
                m_AngleImpetusL.text = m_Ship.m_ShipStruct.RotateSpeedMax.ToString();
                // Counts slots per weapon level; for slots BIG, SMALL, SMALL the label reads one
                // large, zero medium and two small, and a slot with any other level is not
                // counted.
                int l = 0, m = 0, s = 0;
                for (int i = 0; i < m_Ship.m_WeaponSlots.Count; i++)
                {
                    
                    Weapon.Level level = m_Ship.m_WeaponSlots[i].m_Level;
                    if (level == Weapon.Level.LEVEL_BIG) {
                        l++;
                    }
                    else if (level == Weapon.Level.LEVEL_MIDDLE)
                    {
                        m++;
                    }
                    else if (level == Weapon.Level.LEVEL_SMALL)
                    {
                        s++;
                    }
                }
                m_WeaponSlotsL.text = "大型武器槽x" + l +   ", 中型武器槽x" + m +  ", 小型武器槽x" + s;
                m_DescriptionL.text = m_Ship.m_ShipStruct.Description;
            }
            else {
                m_Name2.text = "none";
                m_StructL.text = "none";
                m_ElectircL.text = "none";
                m_MassL.text = "none";
                m_ImpetusL.text = "none";
                m_WeaponSlotsL.text = "none";
                m_DescriptionL.text = "none";
            }
        }
        get {
            return m_Ship;
        }

    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
