/*
 * Defines one stock by setting its ID, display name, description and starting price.
 */
using UnityEngine;

public class SuoNi : Stock {

    public SuoNi() {
        m_ID = StockID.SUO_NI;
        m_Name = "锁泥";
        m_Describe = "高级电子产品制造商";
        m_BasePrice = 65f;
    }
}
