/*
 * Sells a random item for a fixed 998 money: a click checks funds, draws an item, shows it in the
 * linked display, then charges the player and stores the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlindBox : MonoBehaviour {
	public CommodityItem m_GetItem;	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnBuyClicked()
	{
		if (Player.Instance.Money < 998) {
			MessageShow.Instance.Messaage("你钱不够啦，等攒够钱在送...来买东西吧！");
			return;
		}
		// If the factory returns null, nothing is charged and no message appears.
		Item item = ItemFactory.Instance.createRandomItem();
		if (item != null) {
			this.m_GetItem.Item = item;
			Player.Instance.Money -= 998;
			Player.Instance.addItem(item.m_Type, 1);
			MessageShow.Instance.Messaage("惊喜大盲盒：获得\"" + item.Name + "\"一个");
			return;
		} 
	}
}
