/*
 * Builds the mine-field panel under the canvas and drives its entrance ticket, digging timer and
 * field entry. Open resets the world and grants a licence before loading when asked. It selects
 * ship 0 after loading, sets the money and registers a No23 scene stub that records each load in
 * m_Loaded. The static fields carry the panel and that list from Open into the test body, so every
 * test must call Open before touching them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MineDiggingTests
{
    private static MineFiledPanel m_Panel;
    private static List<string> m_Loaded;

    /// <summary>
    /// The mine screen as its scene file holds it; the No23 field scene records its loading.
    /// </summary>
    private static void Open(bool withLicence, int money)
    {
        World.Reset();
        if (withLicence)
        {
            Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_D;
        }
        World.Load(() =>
        {
            m_Panel = World.Add<MineFiledPanel>("MineFiledPanel", p =>
            {
                // Tips and Ticket are created inactive; the panel itself decides when to show the
                // ticket button.
                p.m_Tips = Prefabs.AddChild(p.gameObject, "Tips", false);
                p.m_TimeL = Prefabs.AddChild(p.gameObject, "Time", true).AddComponent<Text>();
                p.m_NameL = Prefabs.AddChild(p.gameObject, "Name", true).AddComponent<Text>();
                p.m_DescriptionL = Prefabs.AddChild(p.gameObject, "Description", true).AddComponent<Text>();
                p.m_EntranceTicketB = Prefabs.AddChild(p.gameObject, "Ticket", false).AddComponent<Button>();
                p.m_EntranceTicketT = p.m_EntranceTicketB.gameObject.AddComponent<Text>();
                p.m_SceneSwiter = p.gameObject.AddComponent<SceneSwiter>();
            }, GameObject.FindGameObjectWithTag("Canvas"));
        });
        if (withLicence)
        {
            Player.Instance.SelectShip = 0;
        }
        Player.Instance.Money = money;
        m_Loaded = new List<string>();
        EngineHost.RegisterScene("No23", () => m_Loaded.Add("No23"));
    }

    [Fact]
    public void PayingTheTicketThenDiggingFindsOreAndSavesIt()
    {
        Open(true, 600);
        // The ticket costs 500, so paying with 600 leaves 100, and the button is hidden once paid.
        Assert.Equal("支付入场费：$500", m_Panel.m_EntranceTicketT.text);
        // Open does not wire the ticket button, so its listener is added here before the click.
        m_Panel.m_EntranceTicketB.onClick.AddListener(m_Panel.OnEntranceTicketClicked);
        m_Panel.m_EntranceTicketB.onClick.Invoke();
        Assert.Equal(100, Player.Instance.Money);
        Assert.False(m_Panel.m_EntranceTicketB.gameObject.activeSelf);

        // A fixed seed makes the ore found reproducible, and the loop gives up after 1000 steps so
        // a run that never finds ore cannot hang.
        Random.InitState(23);
        m_Panel.OnStartDig();
        int seconds = 0;
        while (Player.Instance.Items.Count == 0 && seconds < 1000)
        {
            // Each step is one frame of one second, so seconds counts digging seconds and must
            // match the time label.
            World.Frames(1, 1);
            seconds++;
        }

        Assert.Single(Player.Instance.Items);
        Assert.Equal(seconds + "s", m_Panel.m_TimeL.text);
        Assert.StartsWith("挖到", World.Messages[^1]);
        string saved = File.ReadAllText(Path.Combine(World.SaveFolder, "Player"));
        // Each ore found must appear by its enum string in the Player save file, showing that the
        // find was saved at once.
        foreach (Item.ItemsType ore in Player.Instance.Items.Keys)
        {
            Assert.Contains(Item.getItemEnumString(ore), saved);
        }
    }

    [Fact]
    public void TicketNeedsAShipAndEnoughMoney()
    {
        Open(false, 600);
        m_Panel.OnEntranceTicketClicked();
        Assert.Equal("你没有驾驶船，你可以去船坞看看。", World.Messages[^1]);

        // 499 is one short of the 500 ticket, so the payment is refused, the money is untouched
        // and the button stays visible.
        Open(true, 499);
        m_Panel.OnEntranceTicketClicked();
        Assert.Equal("你钱不够~", World.Messages[^1]);
        Assert.Equal(499, Player.Instance.Money);
        Assert.True(m_Panel.m_EntranceTicketB.gameObject.activeSelf);
    }

    [Fact]
    public void DiggingDigsOncePerSecondUntilStoppedAndRestartsTheTimer()
    {
        Open(true, 0);
        m_Panel.OnStartDig();
        Assert.True(m_Panel.m_Tips.activeSelf);
        // Three frames of 1.5 s each give "3s" and not "4s": the count rises at most once per
        // frame, and the 59 shorter frames that follow add no further second.
        World.Frames(3, 1.5f);
        Assert.Equal("3s", m_Panel.m_TimeL.text);
        World.Frames(59);
        Assert.Equal("3s", m_Panel.m_TimeL.text);

        // Once stopped, the label stays at its last count and the tips are hidden however many
        // frames pass.
        m_Panel.OnStopDig();
        World.Frames(120);
        Assert.Equal("3s", m_Panel.m_TimeL.text);
        Assert.False(m_Panel.m_Tips.activeSelf);

        // Starting again restarts the count, so two one-second frames show "2s" rather than
        // continuing from 3.
        m_Panel.OnStartDig();
        World.Frames(2, 1);
        Assert.Equal("2s", m_Panel.m_TimeL.text);
    }

    [Fact]
    public void EnteringTheFieldNeedsAShip()
    {
        // Without a ship, entering the field only warns and the No23 stub records nothing; with
        // one, it records exactly one load.
        Open(false, 0);
        m_Panel.OnIntoMineFild();
        Assert.Equal("你没有驾驶船，你可以去船坞看看。", World.Messages[^1]);
        Assert.Empty(m_Loaded);

        Open(true, 0);
        m_Panel.OnIntoMineFild();
        Assert.Equal(new[] { "No23" }, m_Loaded);
    }
}
