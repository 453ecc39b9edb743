/*
 * Runs the shop screen in two modes switched by OnSellClicked. Buy mode builds the day's item and
 * ship commodities from a date seed, so the same day yields the same list, and hides entries whose
 * IDs the player has recorded as bought; these commodity objects are created once and reused. Sell
 * mode rebuilds sell entries from the player's current items and ships. Each switch first runs
 * CleanShopItem, because both modes place entries on the same weapon and ship panels. A random
 * welcome clip plays whenever the shop is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Math;

public class Shop : MonoBehaviour {
    /// <summary>
    /// Filled in Awake with the three welcome clips; OnEnable indexes it with 0 to 2, so it must
    /// hold three entries.
    /// </summary>
    List<AudioSource> m_Welcoms = new List<AudioSource>();

    List<CommodityItem> m_ItemList = new List<CommodityItem>();
    List<CommodityShip> m_ShipList = new List<CommodityShip>();

    List<SellItemItem> m_SellItem = new List<SellItemItem>();
    List<SellShipItem> m_SellShips = new List<SellShipItem>();

    public GameObject m_WeaponDescriptionPanel;
    public GameObject m_ShipDescriptionPanel;
    public GameObject m_MaterialDescriptionPanel;

    public Text m_MoneyText;

    public GameObject m_WeaponShopPanel;
    public GameObject m_MaterialShopPanel;
    public GameObject m_ShipShopPanel;

    public GameObject m_CommodityItem;
    public GameObject m_CommodityShip;


    public GameObject m_SellItemItemPerfab;
    public GameObject m_SellShipItemPerfab;

    public AudioSource m_WelcomZH;
    public AudioSource m_WelcomEN;
    public AudioSource m_WelcomJP;

    public AudioSource m_BuySound;
    public AudioSource m_SellSound;

    /// <summary>
    /// m_Seed holds today's date seed; m_CommodityNumber is reused, first for the item count and
    /// then for the ship count.
    /// </summary>
    int m_Seed;
    int m_CommodityNumber;
    private void Awake()
    {
        m_Welcoms.Add(m_WelcomZH);
        m_Welcoms.Add(m_WelcomEN);
        m_Welcoms.Add(m_WelcomJP);
        

    }
    // Use this for initialization
    void Start () {
        initShopList();
    }

    private void OnEnable()
    {
        // Awake runs before OnEnable, so the list is already filled; Random.Range with int bounds
        // excludes 3, giving 0, 1 or 2.
        int index = UnityEngine.Random.Range(0, 3);
        m_Welcoms[index].Play();

    }

    // Update is called once per frame
    void Update () {
        // Refreshed every frame so changes to the player's money show without an explicit refresh
        // call.
        if (m_MoneyText != null) {
            m_MoneyText.text = Player.Instance.Money.ToString();
        }
    }

    void initShopList ()
    {
        m_Seed = UtilsGame.GetSeedToday();
        // Item count is (rand + 1) / 2 * 20 + 10 truncated; with rand 0 that is 20, and
        // development mode multiplies it by 10 to 200.
        m_CommodityNumber = (int)((UtilsMath.rand(m_Seed, m_Seed + 1) + 1) / 2 * 20 + 10);
        if (Player.Instance.m_DevelopmentMode)
        {
            m_CommodityNumber *= 10;
        }
        // A stored date older than today's seed clears the recorded purchases and saves, so bought
        // commodities reappear on a new day but stay hidden for the rest of the same day.
        if (Player.Instance.m_ShopUpdateDate < m_Seed)
        {
            Player.Instance.m_WeaponShopBuyIndices.Clear();
            Player.Instance.m_ShipShopBuyIndices.Clear();
            Player.Instance.m_ShopUpdateDate = m_Seed;
            Player.Instance.save();
        }
        // Commodities are created only on the first call; later calls from OnSellClicked reuse the
        // existing objects.
        if (m_ItemList.Count == 0)
        {
            for (int i = 0; i < m_CommodityNumber; i++)
            {
                // Maps the seeded value to an item type: rand 0 gives index 13 and type 14, rand
                // -1 would give type 2. The commodity ID is the loop index, which ties each slot
                // to the stored bought indices.
                int index = (int)((UtilsMath.rand(m_Seed, i) + 1) / 2 * 24 + 1);
                Item.ItemsType type = (Item.ItemsType)(index + 1);
                Item item = ItemFactory.Instance.createItem(Item.getItemEnumString(type));
                // A null item is only logged; the commodity is still created and listed with no
                // item.
                if (item == null) {
                    Debug.LogWarning("commodity id = " + (int)type);
                }
                CommodityItem commodity = Instantiate(m_CommodityItem).GetComponent<CommodityItem>();
                commodity.Item = item;
                commodity.m_CommodityID = i;
                commodity.OnBuy = OnItemBuyClicked;
                commodity.m_DescriptionPanel = m_WeaponDescriptionPanel;
                m_ItemList.Add(commodity);
            }
        }
        // CleanShopItem may have deactivated every panel child, so each commodity is reparented,
        // reactivated, then hidden again if its ID is in the bought list.
        foreach (var commodity in m_ItemList)
        {
            commodity.transform.SetParent(m_WeaponShopPanel.transform);
            // SetParent keeps world scale by default, so the local scale is reset to 1 to match
            // the panel.
            commodity.transform.localScale = new Vector3(1, 1, 1);
            commodity.gameObject.SetActive(true);
            for (int i = 0; i < Player.Instance.m_WeaponShopBuyIndices.Count; i++) {
                if (Player.Instance.m_WeaponShopBuyIndices[i] == commodity.m_CommodityID) {
                    commodity.gameObject.SetActive(false);
                }
            }
        }
        
        if (m_ShipList.Count == 0)
        {
            // Ship count is (rand + 1) / 2 * 5 + 3 truncated, 5 when rand is 0; development mode
            // multiplies it by 100.
            m_CommodityNumber = (int)((UtilsMath.rand(m_Seed, m_Seed + 1) + 1) / 2 * 5 + 3);
            if (Player.Instance.m_DevelopmentMode)
            {
                m_CommodityNumber *= 100;
            }
            var shiplist = ShipManager.Instance.GetAllShipList();
            for (int i = 0; i < m_CommodityNumber; i++)
            {
                int count = shiplist.Count;
                // Scales the seeded value to the prefab list size; with rand 0 and 8 prefabs the
                // index is 4.
                int index = (int)((UtilsMath.rand(m_Seed, i) + 1) / 2 * count);
                CommodityShip commodity = Instantiate(m_CommodityShip).GetComponent<CommodityShip>();
                // The ship instance is kept inactive under the ship panel and serves only as the
                // data behind the commodity entry.
                GameObject shipobj = Instantiate(shiplist[index]);
                if (shipobj) {
                    shipobj.transform.SetParent(m_ShipShopPanel.transform);
                    shipobj.SetActive(false);
                    commodity.Ship = shipobj.GetComponent<Ship>();
                    commodity.m_DescriptionPanel = m_ShipDescriptionPanel;
                    commodity.m_CommodityID = i;
                    m_ShipList.Add(commodity);
                }
                
            }
        }
        foreach (var ship in m_ShipList)
        {
            ship.transform.SetParent(m_ShipShopPanel.transform);
            ship.transform.localScale = new Vector3(1, 1, 1);
            ship.gameObject.SetActive(true);
            for (int i = 0; i < Player.Instance.m_ShipShopBuyIndices.Count; i++)
            {
                if (Player.Instance.m_ShipShopBuyIndices[i] == ship.m_CommodityID)
                {
                    ship.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Creates one sell entry per held item and one per owned ship. Items go to the weapon or
    /// material panel by type, and every entry is tracked so CleanShopItem can destroy it later.
    /// </summary>
    void InitSellShopList()
    {
        var itemlist = Player.Instance.Items;
        foreach (var v in itemlist) {
            GameObject im = Instantiate(m_SellItemItemPerfab);
            if (im)
            {
                SellItemItem sellitem = im.GetComponent<SellItemItem>();
                if (sellitem)
                {
                    sellitem.Item = v.Value;
                    sellitem.OnSell = OnItemSellClicked;
                }

                if (ItemFactory.Instance.IsWeapon(v.Value.m_Type))
                {
                    im.transform.SetParent(m_WeaponShopPanel.transform);
                }
                else if (ItemFactory.Instance.IsMaterial(v.Value.m_Type))
                {
                    im.transform.SetParent(m_MaterialShopPanel.transform);
                }
                
                im.transform.localScale = new Vector3(1,1,1);

                // The component may be null here; CleanShopItem skips null entries when
                // destroying.
                m_SellItem.Add(sellitem);
            }
        }

        for (int i = 0; i < Player.Instance.GetNumShips(); i++)
        {
            GameObject shipobj = Instantiate(m_SellShipItemPerfab);
            if (shipobj)
            {
                Ship ship = Player.Instance.GetShip(i);

                SellShipItem sellitem = shipobj.GetComponent<SellShipItem>();
                if (sellitem) {
                    sellitem.Ship = ship;
                    sellitem.m_DescriptionPanel = m_ShipDescriptionPanel;
                }
                shipobj.transform.SetParent(m_ShipShopPanel.transform);
                shipobj.transform.localScale = new Vector3(1, 1, 1);

                m_SellShips.Add(sellitem);
            }
        }
    }

    

    /// <summary>
    /// Deactivates every child of the weapon and ship panels, which covers buy commodities and the
    /// inactive ship instances, then destroys the tracked sell entries; Destroy takes effect at the
    /// end of the frame.
    /// </summary>
    void CleanShopItem()
    {
       
        for (int i = 0; i < m_WeaponShopPanel.transform.childCount; i++) {
            m_WeaponShopPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < m_ShipShopPanel.transform.childCount; i++)
        {
            m_ShipShopPanel.transform.GetChild(i).gameObject.SetActive(false);
        }

        foreach (var im in m_SellItem)
        {
            if (im) {
                Destroy(im.gameObject);
            }
        }
        m_SellItem.Clear();

        foreach (var ship in m_SellShips)
        {
            if (ship)
            {
                Destroy(ship.gameObject);
            }
        }
        m_SellShips.Clear();
    }

    /// <summary>
    /// Receives the mode flag: true shows sell entries on a tinted background, false restores the
    /// buy lists on a white one.
    /// </summary>
    public void OnSellClicked(bool value)
    {
        CleanShopItem();

        // Expects an Image component on the same object as this Shop.
        Image background = GetComponent<Image>();
        if (value)
        {
            
            InitSellShopList();
            
            

            background.color = new Vector4(0.8f, 0.8f, 0.4f, 0.8f);
        }
        else
        {
            initShopList();
            background.color = new Vector4(1f, 1f, 1f, 0.8f);
        }
    }

    

    public void OnItemSellClicked() {
        if (m_SellSound) {
            // Play restarts from this offset on each sale, so rapid sells cut off the previous
            // playback.
            m_SellSound.time = 0.04f;
            m_SellSound.Play();
        }
        
    }

    /// <summary>
    /// Assigned to each item commodity's OnBuy callback; it only plays the purchase sound.
    /// </summary>
    public void OnItemBuyClicked()
    {
        if (m_BuySound)
        {
            m_BuySound.Play();
        }
    }
}
