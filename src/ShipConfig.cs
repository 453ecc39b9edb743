/*
 * Ties this scene to the player's current ship. Awake subscribes to Player.onSwitchCurrentShip,
 * and OnDestroy removes the subscription. Each switch places the selected ship at m_BornPoint and
 * hands it to m_Controle, and the group button passes that ship to the weapon group panel.
 */
using UnityEngine;

public class ShipConfig : MonoBehaviour {
	public Control m_Controle;
	public WeaponGroupPanel m_GroupPanel;
	public Ship m_Ship;
	public GameObject m_BornPoint;
    public GameObject m_AndroidPanel;
	// Use this for initialization
	void Awake () 
	{
		Player.Instance.onSwitchCurrentShip.AddListener(onCurrentShipSwitched);
	}

	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	private void OnDestroy()
	{
		Player.Instance.onSwitchCurrentShip.RemoveListener(onCurrentShipSwitched);
	}

	private void onCurrentShipSwitched(Ship currentShip)
	{
        // The position comes from the born point, but the rotation comes from the ship passed in
        // by the event.
        m_Ship = Player.Instance.placeSelectShip(m_BornPoint.transform.position, currentShip.transform.rotation);
        m_Controle.ControlShp = m_Ship;
	}
		
	public void onGroupClicked()
	{
		if(null == m_GroupPanel)
		{
			return;
		}
		if(m_GroupPanel.gameObject.activeSelf)
		{
			m_GroupPanel.Hide();
			return;
		}
		m_GroupPanel.Show(m_Ship);
	}

	public void onSaveClicked()
	{
		Player.Instance.save();
	}

    public void OnTestClicked()
    {
        if (m_AndroidPanel)
        {
            m_AndroidPanel.SetActive(true);
        }
    }

    public void OnEditClicked()
    {
        if (m_AndroidPanel)
        {
            m_AndroidPanel.SetActive(false);
        }
    }
}
