/*
 * Stock subclass that only sets its ID, name, description and base price.
 */
using UnityEngine;

public class NiFeng : Stock {

    public NiFeng()
    {
        m_ID = StockID.NI_FENG;
        m_Name = "逆风速运";
        m_Describe = "大型运输合约商";
        m_BasePrice = 198f;
    }
}
