/*
 * Shop entry for one ship. Assigning Ship copies its name, price and sprite into the UI and lights
 * the tag for its license level. Buying charges the ship's price and adds the ship to the player's
 * dock. It then records m_CommodityID in the ship shop bought list, hides the entry and saves. The
 * description panel is filled with the same ship.
 */
using UnityEngine;
using UnityEngine.UI;

//用于展示商船的道具
public class CommodityShip : CommodityBase {
	//战舰名称展示
	public Text m_NameT;

	//价格
	public Text m_PriceT;

	//预览图
	public Image m_Perview;

	//这个是用来买的
	private Ship m_CommodityShip = null;


	/// <summary>
	/// One tag per license level; the setter hides all five, then shows only the one matching the
	/// ship's level, so a level outside these cases shows none.
	/// </summary>
	public Image m_LevelTagD;
	public Image m_LevelTagC;
	public Image m_LevelTagB;
	public Image m_LevelTagA;
	public Image m_LevelTagAP;

	public Ship Ship {
		get {
			return m_CommodityShip;
		}
		set { 
			if (value == null) {
				return;
			}
			m_CommodityShip = value;
			m_NameT.text = m_CommodityShip.m_ShipStruct.m_Name;
			m_PriceT.text = m_CommodityShip.m_ShipStruct.m_Price.ToString();
			// The preview reuses the sprite on the ship's SpriteRenderer, so the Ship must carry
			// that component.
			m_Perview.sprite = m_CommodityShip.GetComponent<SpriteRenderer>().sprite;
			m_Perview.preserveAspect = true;

			m_LevelTagD.gameObject.SetActive(false);
			m_LevelTagC.gameObject.SetActive(false);
			m_LevelTagB.gameObject.SetActive(false);
			m_LevelTagA.gameObject.SetActive(false);
			m_LevelTagAP.gameObject.SetActive(false);
			switch (m_CommodityShip.m_ShipStruct.m_LicenseLevel) {
			case Driver.DriveLevel.LEVEL_D:
				m_LevelTagD.gameObject.SetActive(true);
				break;
			case Driver.DriveLevel.LEVEL_C:
				m_LevelTagC.gameObject.SetActive(true);
				break;
			case Driver.DriveLevel.LEVEL_B:
				m_LevelTagB.gameObject.SetActive(true);
				break;
			case Driver.DriveLevel.LEVEL_A:
				m_LevelTagA.gameObject.SetActive(true);
				break;
			case Driver.DriveLevel.LEVEL_AP:
				m_LevelTagAP.gameObject.SetActive(true);
				break;
			}
		}
	}

	public override void onBuyClicked()
	{
		// With too little money the purchase stops before anything changes.
		if (Player.Instance.Money < this.Ship.m_ShipStruct.m_Price) {
			MessageShow.Instance.Messaage("你钱不够");
			return;
		}
		Player.Instance.Money -= this.Ship.m_ShipStruct.m_Price;
		Player.Instance.addShip(this.m_CommodityShip);
		MessageShow.Instance.Messaage("已将\"" + m_CommodityShip.m_ShipStruct.m_Name + "\"放入船坞");

		// Every ship purchase records the index and hides the entry; there are no repeat-buy
		// exceptions as there are for items.
		Player.Instance.m_ShipShopBuyIndices.Add(this.m_CommodityID);
		this.gameObject.SetActive(false);

		// Save is called right after each ship purchase, which the item purchase path does not do.
		Player.Instance.save();
	}

	protected override void showDescritionPanel() {
		base.showDescritionPanel();
		if (this.m_DescriptionPanel == null) {
			return;
		}
		this.m_DescriptionPanel.GetComponent<ShipDescriptionPanel>().Ship = this.m_CommodityShip;
	}
}
