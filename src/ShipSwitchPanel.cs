using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class ShipSwitchPanel : MonoBehaviour {
	public GameObject m_ShipSwitcher;
	public GameObject m_ShipSwitcheItem;
	public GameObject m_ShipSwitcherExpandB;
	public GameObject m_ShipSwitcherReduceB;
	public AudioSource m_DingSound;
	// Use this for initialization
	void Start ()
	{
		for(int i = 0;i < Player.Instance.m_Ships.Count; i++)
		{
			Ship lShip = Player.Instance.m_Ships[i];
			GameObject lObject = GameObject.Instantiate(m_ShipSwitcheItem);
			lObject.transform.SetParent(m_ShipSwitcher.transform);
			lObject.transform.localScale = new Vector3(1,1,1);
			ShipSwitchItem lItem = lObject.GetComponent<ShipSwitchItem>();
			lItem.Ship = lShip;
			// Index is the ship's position in Player.Instance.m_Ships when the list is built.
			lItem.Index = i;
			lItem.m_Panel = this;
        }
		// Assigning SelectShip to itself runs its setter again now that the items exist.
		Player.Instance.SelectShip = Player.Instance.SelectShip;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Ding()
	{
		m_DingSound.Play();
	}
}
