/*
 * Lists every registered stock as a StockItem row, keeps a running total of the pending trades,
 * and on confirm charges or credits the player and updates holdings. The total is recomputed in
 * FixedUpdate, so confirm uses the value from the last fixed step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StockPanel : MonoBehaviour {
    public GameObject m_CompanyList;
    public StockItem m_StockItemPerfab;

    public List<StockItem> m_StockItems = new List<StockItem>();

    public Text m_AllPriceL;
    public Text m_MoneyL;

    private float m_AllPrice;

    // Use this for initialization
    void Start () {
        foreach (var stockobj in StockFactory.Instance.m_Stockbjs) {
            StockItem stockitem = Instantiate(m_StockItemPerfab);
            stockitem.Stock = stockobj.CreateStock();
            stockitem.transform.SetParent(m_CompanyList.transform);
            stockitem.transform.localScale = new Vector3(1,1,1);
            m_StockItems.Add(stockitem);
        }
    }
	
	// Update is called once per frame
	void Update () {
        
    }
 
    private void FixedUpdate()
    {
        m_MoneyL.text = "$" +Player.Instance.Money.ToString(); 
        m_AllPrice = 0;
        foreach (var item in m_StockItems) {
            // A positive total is a net cost: buying 2 at 50 and selling 1 at 30 gives 70, shown
            // in red as -70.00, while a net income shows in green with a plus sign.
            m_AllPrice += item.m_ToDayPrice * item.OprationNumber;
        }
        if (m_AllPrice < 0) {
            m_AllPriceL.color = new Vector4(0, 1, 0, 1);
            m_AllPriceL.text = "+" + (-m_AllPrice).ToString("F2");
        }else {
            m_AllPriceL.color = new Vector4(1, 0, 0, 1);
            m_AllPriceL.text = (-m_AllPrice).ToString("F2");
        }
        
    }
    public void OnConfimClicked ()
    {
        if (m_AllPrice > Player.Instance.Money) {
            MessageShow.Instance.Messaage("你钱不够~", new Vector4(1,0,0,1), false);
            return;
        }
        // The int cast truncates toward zero: a cost of 70.9 takes 70, and a credit of -30.5 adds
        // 30.
        Player.Instance.Money -= (int)m_AllPrice;

        foreach (var item in m_StockItems)
        {
            if (item.OprationNumber != 0) {
                Commander.Instance.AddStockNumber(item.Stock.m_ID.ToString(), item.OprationNumber);
            }
            item.OprationNumber = 0;
            item.UpdateInformation();
        }
        MessageShow.Instance.Messaage("交易成功~", new Vector4(0, 1, 0, 1), false);
        // Player money and Commander holdings are saved only after every row has been applied.
        Player.Instance.save();
        Commander.Instance.save();
        
    }

    
	
}
