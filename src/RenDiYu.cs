/*
 * Defines one stock; its constructor assigns the ID, display name, description and base price used
 * by CalcPrice.
 */
using UnityEngine;

public class RenDiYu : Stock {

    public RenDiYu()
    {
        m_ID = StockID.REN_DI_YU;
        m_Name = "任地狱";
        m_Describe = "虚拟现实技术的领跑者，首次发行的全沉浸式的AR舱在宅男之间大受好评。";
        m_BasePrice = 50.654f;
    }
}
