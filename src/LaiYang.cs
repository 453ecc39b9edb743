/*
 * Stock subclass whose constructor fixes its ID, name, description and base price.
 */
using UnityEngine;

public class LaiYang : Stock {

    public LaiYang()
    {
        m_ID = StockID.LAI_YANG;
        m_Name = "赖阳钢管厂";
        m_Describe = "高级军备制造商";
        m_BasePrice = 210f;
    }
}
