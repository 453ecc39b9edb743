/*
 * Defines one stock; its constructor sets the ID, display name, description and starting price.
 */
using UnityEngine;

public class DaMi : Stock {

    public DaMi()
    {
        m_ID = StockID.DA_MI;
        m_Name = "大米科技";
        m_Describe = "便携战术系统开发商";
        m_BasePrice = 70f;
    }
}
