/*
 * Tests the stock screen. Open resets the world, registers a StockItem row prefab with five
 * labels, loads a StockPanel under the Canvas with a company list and total and money labels, and
 * then sets the player's money. The static m_Panel holds the panel of the test that is running.
 * Row clicks or held buttons change a pending OprationNumber, the panel's total is refreshed on
 * the next frame, and OnConfimClicked settles the total against money and commander holdings and
 * saves both.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StockTests
{
    private static StockPanel m_Panel;

    /// <summary>
    /// The stock screen as its scene file holds it: the panel, its company list and the row
    /// prefab with its labels.
    /// </summary>
    private static void Open(int money)
    {
        World.Reset();
        GameObject row = new GameObject("StockItem");
        // The row template is kept inactive so only its copies run.
        row.SetActive(false);
        StockItem item = row.AddComponent<StockItem>();
        item.NameL = Label(row, "Name");
        item.PriceL = Label(row, "Price");
        item.RateL = Label(row, "Rate");
        item.HaveNumberL = Label(row, "Have");
        item.OprationNumberL = Label(row, "Opration");
        EngineHost.RegisterPrefab("Perfabs/UI/StockItem", row);
        World.Load(() =>
        {
            // The panel is placed under the object tagged Canvas.
            m_Panel = World.Add<StockPanel>("StockPanel", p =>
            {
                p.m_CompanyList = Prefabs.AddChild(p.gameObject, "CompanyList", true);
                p.m_StockItemPerfab = item;
                p.m_AllPriceL = Label(p.gameObject, "AllPrice");
                p.m_MoneyL = Label(p.gameObject, "Money");
            }, GameObject.FindGameObjectWithTag("Canvas"));
        });
        // Money is set after loading so it replaces whatever a new player starts with.
        Player.Instance.Money = money;
    }

    private static Text Label(GameObject parent, string name)
    {
        return Prefabs.AddChild(parent, name, true).AddComponent<Text>();
    }

    /// <summary>
    /// Picks the row with the highest price today, which makes buying even one share unaffordable
    /// with no money.
    /// </summary>
    private static StockItem Dearest()
    {
        return m_Panel.m_StockItems.OrderBy(i => i.m_ToDayPrice).Last();
    }

    [Fact]
    public void BuyingSharesTakesTheirPriceAndSavesHoldingsAndMoney()
    {
        Open(1000000);
        Assert.Equal(8, m_Panel.m_StockItems.Count);
        StockItem item = Dearest();
        string id = item.Stock.m_ID.ToString();
        Assert.Equal("$" + item.m_ToDayPrice.ToString("F2"), item.PriceL.text);
        float rate = item.Stock.GetRateToDay();
        Assert.Equal((rate > 0 ? "+" : "") + rate.ToString("F2") + "%", item.RateL.text);

        // OnRRightClicked and OnRightClicked together queue 11 shares, so the total shows -11 ×
        // price to two decimals, and the money falls by price × 11 truncated to an int.
        item.OnRRightClicked();
        item.OnRightClicked();
        World.Frames(1);
        int cost = (int)(item.m_ToDayPrice * 11);
        Assert.Equal((-item.m_ToDayPrice * 11).ToString("F2"), m_Panel.m_AllPriceL.text);
        m_Panel.OnConfimClicked();

        // A successful trade resets the pending count to 0, and both save files contain the new
        // holding and money.
        Assert.Equal("交易成功~", World.Messages[^1]);
        Assert.Equal(1000000 - cost, Player.Instance.Money);
        Assert.Equal("11", item.HaveNumberL.text);
        Assert.Equal(0, item.OprationNumber);
        Assert.Contains("\"" + id + "\":11", File.ReadAllText(Path.Combine(World.SaveFolder, "Commander.sav")));
        Assert.Contains("\"Money\":" + (1000000 - cost), File.ReadAllText(Path.Combine(World.SaveFolder, "Player")));
    }

    [Fact]
    public void PendingSalesStopAtTheSharesHeldAndPayOnConfirm()
    {
        Open(0);
        StockItem item = Dearest();
        string id = item.Stock.m_ID.ToString();
        // With no shares held a sell click does nothing; after 5 are added, OnLLeftClicked stops
        // at -5 and the total turns positive.
        item.OnLeftClicked();
        Assert.Equal(0, item.OprationNumber);

        Commander.Instance.AddStockNumber(id, 5);
        item.OnLLeftClicked();
        Assert.Equal("-5", item.OprationNumberL.text);
        World.Frames(1);
        Assert.Equal("+" + (item.m_ToDayPrice * 5).ToString("F2"), m_Panel.m_AllPriceL.text);
        m_Panel.OnConfimClicked();

        // Confirming pays 5 × price truncated to an int and leaves no shares.
        Assert.Equal((int)(item.m_ToDayPrice * 5), Player.Instance.Money);
        Assert.Equal(0, Commander.Instance.GetStockNumber(id));
    }

    [Fact]
    public void ConfirmRefusesABuyBeyondTheMoney()
    {
        Open(0);
        StockItem item = Dearest();
        item.OnRightClicked();
        World.Frames(1);
        // With no money, confirming fails with a message, keeps the holding at 0 and leaves the
        // pending 1 in place.
        m_Panel.OnConfimClicked();

        Assert.Equal("你钱不够~", World.Messages[^1]);
        Assert.Equal(0, Player.Instance.Money);
        Assert.Equal(0, Commander.Instance.GetStockNumber(item.Stock.m_ID.ToString()));
        Assert.Equal(1, item.OprationNumber);
    }

    [Fact]
    public void HeldButtonRepeatsAfterAPauseAndFasterOverTime()
    {
        Open(0);
        StockItem item = m_Panel.m_StockItems[0];
        // When RRight is held nothing happens for 42 frames; frame 43 adds 10, the next 60 frames
        // reach 40, and after 253 frames a further 60 add 70 to 80, so the repeat speeds up.
        item.OnRRightDown();
        World.Frames(42);
        Assert.Equal(0, item.OprationNumber);
        World.Frames(1);
        Assert.Equal(10, item.OprationNumber);
        World.Frames(60);
        Assert.Equal(40, item.OprationNumber);
        World.Frames(150);
        int afterFourSeconds = item.OprationNumber;
        World.Frames(60);
        Assert.InRange(item.OprationNumber - afterFourSeconds, 70, 80);

        // After release the count no longer changes, and its label shows the same value.
        item.OnRRightUp();
        int released = item.OprationNumber;
        World.Frames(60);
        Assert.Equal(released, item.OprationNumber);
        Assert.Equal(released.ToString(), item.OprationNumberL.text);
    }
}
