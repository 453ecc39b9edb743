/*
 * Sell list entry for an item the player holds. Assigning Item shows its count, name, sell price
 * from UtilsGame.GetPrice and preview. Each sale removes units from the player's stock, pays price
 * times units and fires OnSell if it is set. Holding the entry down repeats sales at an increasing
 * rate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


//这是玩家持有的道具
public class SellItemItem : CommodityBase {

	//名称展示
	public Text m_NameT;

	//价格
	public Text m_PriceT;

	//数量
	public Text m_Number;

	//预览图
	public Image m_Perview;

	//出售的按钮回调
	public Callback OnSell = null;


	private Item m_CommodityItem;
	public Item Item {
		get {
			return m_CommodityItem;
		}
		set {
			if (value == null) {
				return;
			}
			m_CommodityItem = value;
			m_Number.text = m_CommodityItem.m_Number.ToString();
			m_NameT.text = m_CommodityItem.Name;
			m_PriceT.text = ((int)UtilsGame.GetPrice(m_CommodityItem)).ToString();
			m_Perview.sprite = UnityEngine.Resources.Load<Sprite>(m_CommodityItem.Perview);
			m_Perview.preserveAspect = true;
		}
	}


	public void OnSellClicked() {
		int shiftNumber = 1;
		if (Input.GetKey(KeyCode.LeftShift)) {
			// Holding Left Shift sells up to ten units at once, capped at the stack size; for
			// example, a stack of 4 sells 4.
			shiftNumber = Mathf.Min(10, m_CommodityItem.m_Number);
		}
		// When this sale empties the stack the entry is destroyed; Destroy takes effect at frame
		// end, so the rest of the method still runs.
		if (m_CommodityItem.m_Number <= shiftNumber) {
			GameObject.Destroy(this.gameObject);
		}
		Player.Instance.removeItem(m_CommodityItem.m_Type, shiftNumber);
		m_Number.text = m_CommodityItem.m_Number.ToString();
		// The per-unit price is cast to int before multiplying; for example, a price of 12.6 and
		// 10 units pays 120.
		Player.Instance.Money += (int)UtilsGame.GetPrice(m_CommodityItem)* shiftNumber;
		if (OnSell != null) {
			OnSell();
		}
	}

	protected override void Update() {
		base.Update();
		if (this.m_IsDown == true) {
			this.m_DownTimeCount += Time.deltaTime;
			this.m_DownAllCount += Time.deltaTime;
			this.m_DownAllCount = Mathf.Min(this.m_DownAllCount , 3);
		}
		else {
			this.m_DownTimeCount = 0;
			this.m_DownAllCount = 0;
		}

		if (this.m_DownTimeCount > 0.7f) {
			this.OnSellClicked();
			// The repeat gap shrinks from 0.3 toward 0.03 seconds over three seconds of holding,
			// since m_DownAllCount is capped at 3; for example, 1.5 seconds held gives 0.3 -
			// 1.5/3*0.3 = 0.15.
			this.m_DownTimeCount -= Mathf.Max( (0.3f - this.m_DownAllCount / 3 * 0.3f), 0.03f);
		}

	}

	protected override void showDescritionPanel() {
		base.showDescritionPanel();
		if (this.m_DescriptionPanel == null) {
			return;
		}
		this.m_DescriptionPanel.GetComponent<WeaponDescriptionPanel>().PerviewWeapon = this.m_CommodityItem as Weapon;
	}

	private float m_DownTimeCount = 0f;
	private float m_DownAllCount = 0f;
	private bool m_IsDown = false;
	public void OnDown() {
		m_IsDown = true;
	}
	public void OnUp() {
		m_IsDown = false;	
	}
}
