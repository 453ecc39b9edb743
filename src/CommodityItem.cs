/*
 * Shop entry for one item. Assigning Item fills in the name, price and preview and, for weapons,
 * the matching size and damage-type tags. A buy click, or a hold past 0.7 seconds, charges the
 * player, adds the item to the player's stock and fires OnBuy if it is set. Most items then hide
 * their entry and record m_CommodityID in the player's weapon shop bought list. The two weapon
 * types named in the purchase check stay on sale for repeat buying.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommodityItem : CommodityBase {
	public Text m_NameT;
	public Text m_PriceT;
	public Image m_Perview;

	private Item m_CommodityItem = null;
	public Callback OnBuy;
	public Image m_LevelTagSmall;
	public Image m_LevelTagMiddle;
	public Image m_LevelTagBig;
	public Image m_DamageTypeK;
	public Image m_DamageTypeExplosion;
	public Image m_DamageTypeEnergy;

	public Item Item {
		get {
			return this.m_CommodityItem;
		}
		set {
			// A null assignment is ignored and keeps the previous item and display.
			if (value == null) {
				return;
			}
			this.m_CommodityItem = value;	
			this.m_NameT.text = this.m_CommodityItem.Name;
			this.m_PriceT.text = this.m_CommodityItem.m_Price.ToString();
			// Perview is used as a Resources path, so the sprite must sit under a Resources
			// folder.
			this.m_Perview.sprite = UnityEngine.Resources.Load<Sprite>(this.m_CommodityItem.Perview);
			this.m_Perview.preserveAspect = true;

			if (ItemFactory.Instance.IsWeapon(this.m_CommodityItem.m_Type)) {
				// All six tags are cleared first so a reused entry does not keep the previous
				// weapon's tags.
				this.m_LevelTagSmall.gameObject.SetActive(false);
				this.m_LevelTagMiddle.gameObject.SetActive(false);
				this.m_LevelTagBig.gameObject.SetActive(false);

				this.m_DamageTypeK.gameObject.SetActive(false);
				this.m_DamageTypeExplosion.gameObject.SetActive(false);
				this.m_DamageTypeEnergy.gameObject.SetActive(false);

				Weapon weapon = this.m_CommodityItem as Weapon;
				//大小
				switch (weapon.m_Level) {
				case Weapon.Level.LEVEL_SMALL:
					this.m_LevelTagSmall.gameObject.SetActive(true);
					break;
				case Weapon.Level.LEVEL_MIDDLE:
					this.m_LevelTagMiddle.gameObject.SetActive(true);
					break;
				case Weapon.Level.LEVEL_BIG:
					this.m_LevelTagBig.gameObject.SetActive(true);
					break;
				}

				//伤害类型
				switch (weapon.m_DamageType) {
				case Weapon.DamageType.TYPE_KINETIC:
					this.m_DamageTypeK.gameObject.SetActive(true);
					break;
				case Weapon.DamageType.TYPE_ENERGY:
					this.m_DamageTypeEnergy.gameObject.SetActive(true);
					break;
				case Weapon.DamageType.TYPE_EXPLOSION:
					this.m_DamageTypeExplosion.gameObject.SetActive(true);
					break;
				}
			}
		}
	}

	public override void onBuyClicked()
	{
		// With too little money nothing changes except the message.
		if (Player.Instance.Money < m_CommodityItem.m_Price) {
			MessageShow.Instance.Messaage("你钱不够");
			return;
		}
		Player.Instance.Money -= m_CommodityItem.m_Price;
		Player.Instance.addItem(m_CommodityItem.m_Type, 1);
		MessageShow.Instance.Messaage("已将\"" + m_CommodityItem.Name + "\"放入仓库");
		//机枪和散丹枪能够多个购买
		if (m_CommodityItem.m_Type != Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN &&
		    m_CommodityItem.m_Type != Item.ItemsType.WEAPON_SMALL_KINETICS_TONGUE_38) {
			// The recorded ID lets the bought entry be identified after it is hidden.
			Player.Instance.m_WeaponShopBuyIndices.Add(this.m_CommodityID);
			this.gameObject.SetActive(false);
		}
		//回调价格更新
		if (OnBuy != null) {
			this.OnBuy();
		}
	}

	//长按连续购买
	protected override void Update() {
		base.Update();
		if (this.m_IsDown == true) {
			this.m_DownTimeCount += Time.deltaTime;
		}
		else {
			this.m_DownTimeCount = 0;
		}

		// After 0.7 seconds of holding, one purchase fires and the timer drops by 0.1, so holding
		// keeps buying roughly every 0.1 seconds; for example, at 0.71 a buy leaves 0.61, and the
		// next buy needs about 0.09 more.
		if (this.m_DownTimeCount > 0.7f) {
			this.onBuyClicked();
			this.m_DownTimeCount -= 0.1f;
		}

	}

	protected override void showDescritionPanel() {
		base.showDescritionPanel();
		if (this.m_DescriptionPanel == null) {
			return;
		}
		// The as cast hands the panel null when the item is not a Weapon.
		this.m_DescriptionPanel.GetComponent<WeaponDescriptionPanel>().PerviewWeapon = this.m_CommodityItem as Weapon;
	}

	/// <summary>
	/// Hold state for repeat buying, set only through OnDown and OnUp, not by the base class
	/// pointer handlers.
	/// </summary>
	private float m_DownTimeCount = 0f;
	private bool m_IsDown = false;
	public void OnDown() {
		m_IsDown = true;
	}
	public void OnUp() {
		m_IsDown = false;	
	}
}
