/*
 * Sell list entry for an owned ship, labelled at half its shop price. Selling pays half the price,
 * destroys the entry, removes the ship from the player and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellShipItem : CommodityBase {

	public Text m_NameT;
	public Text m_PriceT;
	public Image m_Perview;

	private Ship m_CommodityShip = null;

	public Ship Ship{
		get {
			return this.m_CommodityShip;
		}
		set {
			if (null == value) {
				return;
			}
			this.m_CommodityShip = value;	
			this.m_NameT.text = this.m_CommodityShip.m_ShipStruct.m_Name;
			this.m_PriceT.text = (this.m_CommodityShip.m_ShipStruct.m_Price / 2f).ToString();
			this.m_Perview.sprite = this.m_CommodityShip.GetComponent<SpriteRenderer>().sprite;
			this.m_Perview.preserveAspect = true;
		}
	}

	public void OnSellClicked() {
		Player.Instance.Money += this.m_CommodityShip.m_ShipStruct.m_Price / 2;
		// Destroy is deferred to frame end, so the ship removal and save below still run.
		GameObject.Destroy(this.gameObject);
		Player.Instance.RemoveShip(m_CommodityShip);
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
