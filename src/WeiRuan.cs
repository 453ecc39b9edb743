/*
 * Stock subclass whose constructor sets its ID, name, description and base price.
 */
using UnityEngine;

public class WeiRuan : Stock {

    public WeiRuan()
    {
        m_ID = StockID.WEI_RUAN;
        m_Name = "危软";
        m_Describe = "战舰操作系统制造商";
        m_BasePrice = 180f;
    }
}
