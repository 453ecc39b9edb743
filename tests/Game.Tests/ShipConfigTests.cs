/*
 * Builds a ship dock with a cockpit, a born point and a weapon-group panel, then checks ship
 * switching and the per-slot weapon group items. BuildDock registers an inactive WeaponGroupItem
 * prefab with name, preview and group children, which the panel copies into its viewport once per
 * weapon slot. Items reads those copies back. Group changes are saved by onSaveClicked and must
 * reappear when the dock is built again in a fresh load.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShipConfigTests
{
    private static ShipConfig BuildDock()
    {
        // The cockpit is built first because the dock takes its control and panel.
        Cockpit.Build();
        GameObject item = new GameObject("WeaponGroupItem");
        item.SetActive(false);
        WeaponGroupItem groupItem = item.AddComponent<WeaponGroupItem>();
        groupItem.m_NameT = Prefabs.AddChild(item, "Name", true).AddComponent<Text>();
        groupItem.m_Perview = Prefabs.AddChild(item, "Perview", true).AddComponent<Image>();
        groupItem.m_GroupT = Prefabs.AddChild(item, "Group", true).AddComponent<Text>();
        EngineHost.RegisterPrefab("Test/WeaponGroupItem", item);
        return World.Add<ShipConfig>("ShipConfig", c =>
        {
            c.m_Controle = Cockpit.Control;
            c.m_AndroidPanel = Cockpit.Panel.gameObject;
            c.m_BornPoint = new GameObject("BornPoint");
            c.m_BornPoint.transform.position = new Vector3(5, 5, 0);
            c.m_GroupPanel = World.Add<WeaponGroupPanel>("WeaponGroupPanel", p =>
            {
                p.Viewport = Prefabs.AddChild(p.gameObject, "Viewport", true);
                p.WeaponGroupItemPerfab = item;
            });
            // The group panel starts hidden; onGroupClicked opens it and fills the viewport, and a
            // second call closes it and removes the items.
            c.m_GroupPanel.gameObject.SetActive(false);
        });
    }

    private static WeaponGroupItem[] Items(ShipConfig config)
    {
        return config.m_GroupPanel.Viewport.GetComponentsInChildren<WeaponGroupItem>();
    }

    [Fact]
    public void SwitchingTheShipPlacesItAtTheBornPointAndTheGroupPanelListsItsSlots()
    {
        World.Reset();
        ShipConfig config = null;
        World.Load(() => config = BuildDock());
        Ship first = Player.Instance.m_Ships[0];
        // A second ship from the FIRST prefab is added, so selecting index 1 makes it the
        // controlled ship at the born point and hides the first.
        Ship second = Object.Instantiate(Resources.Load<GameObject>(Prefabs.FIRST)).GetComponent<Ship>();
        Player.Instance.addShip(second);

        Player.Instance.SelectShip = 1;
        Assert.Same(second, Cockpit.Control.ControlShp);
        Assert.Equal(new Vector3(5, 5, 0), second.transform.position);
        Assert.False(first.gameObject.activeSelf);

        config.onGroupClicked();
        World.Frames(1);
        Assert.True(config.m_GroupPanel.gameObject.activeSelf);
        // One item per weapon slot: three, the first showing the machine gun in group 1.
        Assert.Equal(3, Items(config).Length);
        Assert.Equal("轻机枪", Items(config)[0].m_NameT.text);
        Assert.Equal("1", Items(config)[0].m_GroupT.text);

        config.onGroupClicked();
        World.Frames(1);
        Assert.False(config.m_GroupPanel.gameObject.activeSelf);
        Assert.Equal(0, config.m_GroupPanel.Viewport.transform.childCount);
    }

    [Fact]
    public void GroupItemStepsItsSlotThroughTheFourGroupsAndShowsAnEmptySlot()
    {
        World.Reset();
        ShipConfig config = null;
        World.Load(() => config = BuildDock());
        Player.Instance.SelectShip = 0;
        Ship ship = config.m_Ship;
        ship.m_WeaponSlots[2].switchWeapon(null, true);
        config.onGroupClicked();
        WeaponGroupItem[] items = Items(config);

        // Three clicks step slot 0 from group 1 to 4, the fourth wraps back, and setting 5, beyond
        // the four groups, still leaves 1.
        items[0].OnGroupClicked();
        items[0].OnGroupClicked();
        items[0].OnGroupClicked();
        Assert.Equal(4, ship.m_WeaponSlots[0].WeaponGroup);
        items[0].OnGroupClicked();
        items[0].OnGroupChanged(5);
        Assert.Equal(1, ship.m_WeaponSlots[0].WeaponGroup);
        items[1].OnGroupChanged(3);
        Assert.Equal("3", items[1].m_GroupT.text);
        Assert.Equal(3, ship.m_WeaponSlots[1].WeaponGroup);

        // An empty slot shows "none" with its preview hidden, yet its group can still be set.
        Assert.Equal("none", items[2].m_NameT.text);
        Assert.False(items[2].m_Perview.gameObject.activeSelf);
        items[2].OnGroupChanged(2);
        Assert.Equal("2", items[2].m_GroupT.text);

        // Saved groups come back when the scene is loaded again.
        config.onSaveClicked();
        World.Load(() => config = BuildDock());
        Player.Instance.SelectShip = 0;
        Assert.Equal(3, config.m_Ship.m_WeaponSlots[1].WeaponGroup);
    }
}
