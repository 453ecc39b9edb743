/*
 * Keeps a lazily created registry of stock types. The first Instance access registers each
 * subclass in a fixed order, and each StockObj<T> builds one throwaway instance to read its ID,
 * whose enum name, such as "DA_MI", becomes the lookup key. Callers then get fresh stock objects
 * by that name, at random, or by iterating m_Stockbjs in registration order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class StockFactory
{
    public  static StockFactory m_Instance;
    public static StockFactory Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new StockFactory();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    public List<StockObjBase> m_Stockbjs = new List<StockObjBase>();
    public Dictionary<string, Stock> m_Stocks = new Dictionary<string, Stock>();

    public void Register<T>() where T : new()
    {
        m_Stockbjs.Add(new StockObj<T>());
    }

    private void Init()
    {
        Register<LuanShu>();
        Register<RenDiYu>();
        Register<TenXun>();
        Register<SuoNi>();
        Register<WeiRuan>();
        Register<LaiYang>();
        Register<DaMi>();
        Register<NiFeng>();
        foreach (var stockobj in m_Stockbjs)
        {
            // Dictionary.Add throws on a repeated key, so two registered types with the same ID
            // would fail here.
            m_Stocks.Add(stockobj.m_Name, stockobj.CreateStock());
        }

    }

    public void Miao() {
        
    }

    public Stock CreateStock(string name)
    {
        for (int i = 0; i < m_Stockbjs.Count; i++)
        {
            if (m_Stockbjs[i].m_Name == name)
            {
                return m_Stockbjs[i].CreateStock();
            }
        }
        // Reached when no registered ID name matches.
        return null;
    }

    public Stock RandomCreateOne() {
        return m_Stockbjs[UnityEngine.Random.Range(0, m_Stockbjs.Count)].CreateStock();
    }

}

public class StockObjBase
{
    public Stock m_Stock;
    public string m_Name;

    public virtual Stock CreateStock()
    {
        return null;
    }
}

public class StockObj<T> : StockObjBase where T : new()
{
    public StockObj()
    {
        // T must derive from Stock; otherwise the cast yields null and reading m_ID throws.
        m_Stock = new T() as Stock;

        m_Name = m_Stock.m_ID.ToString();
    }

    public override Stock CreateStock()
    {
        return new T() as Stock;
    }
}
