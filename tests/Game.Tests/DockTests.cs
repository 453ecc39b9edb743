/*
 * Checks the dock's ship-switch panel from start to finish. A save holding a big stone and a First
 * ship is written, the world is loaded with a panel whose item prefab is assembled by hand, and
 * the listed items are then driven through their Select and StoneCutting buttons. Selecting First
 * needs the LEVEL_D licence. Cutting the stone swaps it for ore, plays the ding and leaves First
 * as the only ship.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DockTests
{
    [Fact]
    public void DockListsOwnedShipsSelectsByLicenceAndCutsStones()
    {
        World.Reset();
        MiningTests.RegisterStones();
        Resources.Load<GameObject>("Perfabs/Stones/Level2/Big").AddComponent<SpriteRenderer>();
        // The save lists the stone first and First second, so items[0] is the stone and items[1]
        // is First in every assert below.
        File.WriteAllText(Path.Combine(World.SaveFolder, "Player"), "{\"Ships\":[" + MiningTests.BIG_STONE
            + ",{\"Kind\":\"First\",\"Name\":\"First\",\"Weapons\":[]}]}");
        ShipSwitchPanel panel = null;
        World.Load(() =>
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
            panel = World.Add<ShipSwitchPanel>("ShipSwitchPanel", p =>
            {
                p.m_ShipSwitcher = Prefabs.AddChild(p.gameObject, "ShipSwitcher", true);
                p.m_ShipSwitcherExpandB = Prefabs.AddChild(canvas, "ExpandB", false);
                p.m_ShipSwitcherReduceB = Prefabs.AddChild(canvas, "ReduceB", true);
                p.m_DingSound = p.gameObject.AddComponent<AudioSource>();
                p.m_ShipSwitcheItem = BattleTests.Prefab<ShipSwitchItem>("Test/ShipSwitchItem", i =>
                {
                    i.m_Name2 = World.Add<Text>("Name", null, i.gameObject);
                    i.m_Perview = World.Add<Image>("Perview", null, i.gameObject);
                    i.m_Select = World.Add<Button>("Select", null, i.gameObject);
                    i.m_StoneCutting = World.Add<Button>("StoneCutting", null, i.gameObject);
                    i.m_SelectText = World.Add<Text>("SelectText", null, i.gameObject);
                }).gameObject;
            }, canvas);
        });
        ShipSwitchItem[] items = panel.m_ShipSwitcher.GetComponentsInChildren<ShipSwitchItem>();
        Assert.Equal(new[] { "大石头", "First" }, items.Select(i => i.m_Name2.text));
        // Only the stone item offers stone cutting.
        Assert.Equal(new[] { true, false }, items.Select(i => i.m_StoneCutting.gameObject.activeSelf));
        Assert.Equal("需要LEVEL_D级许可证", items[1].m_SelectText.text);

        items[1].m_Select.onClick.Invoke();
        Assert.Equal("你的驾照等级不够，也许你应该去驾驶学院看看！", World.Messages.Single());
        // The refused click leaves SelectShip at -1 and posts exactly one message.
        Assert.Equal(-1, Player.Instance.SelectShip);

        Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_D;
        items[1].m_Select.onClick.Invoke();
        Assert.Equal(1, Player.Instance.SelectShip);
        // A granted selection records index 1, hides the panel and swaps which of the expand and
        // reduce buttons is showing.
        Assert.True(!panel.gameObject.activeSelf && panel.m_ShipSwitcherExpandB.activeSelf && !panel.m_ShipSwitcherReduceB.activeSelf);

        // The panel is reactivated because the selection above closed it.
        panel.gameObject.SetActive(true);
        items[0].m_StoneCutting.onClick.Invoke();
        Assert.IsType<First>(Player.Instance.GetCurrentShip());
        Assert.Single(Player.Instance.m_Ships);
        Assert.Equal(39, Player.Instance.Items[Item.ItemsType.MATERIAL_ORE_FE].m_Number);
        Assert.Equal(13, Player.Instance.Items[Item.ItemsType.MATERIAL_ORE_AG].m_Number);
        Assert.True(panel.m_DingSound.isPlaying);
        // Selecting First again after the cut keeps it current.
        items[1].m_Select.onClick.Invoke();
        Assert.IsType<First>(Player.Instance.GetCurrentShip());
        World.Frames(60);
        // After 60 frames the stone's item has been destroyed, so Unity's null check on it is
        // false.
        Assert.False(items[0]);
        // Skip(1) drops the licence message from the first click; the cut posts one message per
        // ore kind.
        Assert.Equal(new[] { "切出\"铁矿x39\"", "切出\"银矿x13\"" }, World.Messages.Skip(1));
    }
}
