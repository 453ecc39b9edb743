/*
 * Defines one stock type; the constructor sets its ID, display name, description and base price.
 */
using UnityEngine;

public class LuanShu : Stock {

    public LuanShu()
    {
        m_ID = StockID.LUAN_SHU;
        m_Name = "孪术科技";
        m_Describe = "涉猎多个领域的公司，在采矿业，软件科技，技术服务，重工制造均有业务来往。";
        m_BasePrice = 20.78f;
    }
}
