/*
 * One row of the ship list. Setting Ship fills the name and preview and shows the cutting button
 * only for a Stone. Start reads that ship, so it must be assigned first, as ShipSwitchPanel does
 * right after creating the row. Selecting checks the player's drive level against the ship's
 * license level, closes the panel and selects the ship. Cutting clears the selection when needed,
 * cuts the stone and removes the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipSwitchItem : MonoBehaviour {
	public Text m_Name2;
	public Image m_Perview;
	public Button m_Select;
    public Button m_StoneCutting;
	public Text m_SelectText;
	public int Index;
	public ShipSwitchPanel m_Panel;
	Ship m_Ship;
	public Ship Ship{
		get{
			return m_Ship;
		}
		set{
            // Hidden first, so reassigning the row to a ship that is not a Stone hides the button
            // again.
            m_StoneCutting.gameObject.SetActive(false);
            m_Ship = value;
			m_Name2.text = m_Ship.m_ShipStruct.m_Name;
			m_Perview.sprite = m_Ship.GetComponent<SpriteRenderer>().sprite;
            if(m_Ship as Stone != null)
            {
                m_StoneCutting.gameObject.SetActive(true);
            }
		}
	}
	// Use this for initialization
	void Start () {
		// Enum values are compared directly: a player level greater than the ship's license level
		// marks the row red with the needed level.
		if(Player.Instance.m_DriveLevel > m_Ship.m_ShipStruct.m_LicenseLevel)
		{
			m_SelectText.color = new Vector4(1,0,0,1);
			m_SelectText.text = "需要" + m_Ship.m_ShipStruct.m_LicenseLevel+"级许可证";	
		}
		m_Select.onClick.AddListener(onSelectedClicked);
        m_StoneCutting.onClick.AddListener(OnStoneCutting);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void onSelectedClicked()
	{
		if(Player.Instance.m_DriveLevel > m_Ship.m_ShipStruct.m_LicenseLevel)
		{
			MessageShow.Instance.Messaage("你的驾照等级不够，也许你应该去驾驶学院看看！");
			return;
		}
		m_Panel.m_ShipSwitcherExpandB.SetActive(true);
        m_Panel.m_ShipSwitcherReduceB.SetActive(false);
        m_Panel.gameObject.SetActive(false);
		// Looked up again, since cutting a stone shifts the ships after it.
		Player.Instance.SelectShip = Player.Instance.m_Ships.IndexOf(m_Ship);
    }

    public void OnStoneCutting()
    {
        Stone lStone = m_Ship as Stone;
        if (lStone)
        {
            if (Player.Instance.GetCurrentShip() == m_Ship)
            {
                Player.Instance.SelectShip = -1;
            }
            lStone.StoneCutting();
            GameObject.Destroy(this.gameObject);
            // Destroy takes effect only at the end of the frame, so m_Panel is still reachable
            // here.
            m_Panel.Ding();
        }
    }
}
