/*
 * Base class for a stock whose price depends only on the date: CalcPrice compounds one seeded rate
 * per day from m_BaseDay through today, and GetRateToDay reports today's step as a percentage.
 */
using UnityEngine;
using Math;

public class Stock  {
    public enum StockID {
        TEN_XUN,
        REN_DI_YU,
        LUAN_SHU,
        SUO_NI,
        WEI_RUAN,
        LAI_YANG,
        DA_MI,
        NI_FENG,
    }
    public string m_Name;
    public string m_Describe;
    public float m_BasePrice;
    public StockID m_ID;

    private int m_BaseDay = 727740;
    public float CalcPrice()  {
        int today = UtilsGame.GetSeedToday();
        float price = m_BasePrice;
        
        // Each day multiplies the price by 1 + rand * 0.1; a rand of 0.5 turns 70 into 73.5.
        for (int i = m_BaseDay; i <= today; i++) {
            float rate = UtilsMath.rand(i, (int)m_ID) * 0.1f;
            price += price * rate;

        }
        return price;
    }

    public float GetRateToDay() {
        return UtilsMath.rand(UtilsGame.GetSeedToday(), (int)m_ID) * 10;
    }
}
