/*
 * Stock subclass that fixes its ID, name, description and base price in the constructor.
 */
using UnityEngine;

public class TenXun : Stock {

    public TenXun() {
        m_ID = StockID.TEN_XUN;
        m_Name = "疼训科技";
        m_Describe = "一个用北极熊做吉祥物的网络科技公司";
        m_BasePrice = 80f;
    }

}
