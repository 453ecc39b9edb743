/*
 * Tests buying in the shop, using a ShopScene helper that rebuilds the shop UI in code each time
 * it is called. ShopScene.Load adds a SpriteRenderer to every ship prefab that lacks one and
 * creates the Shop with welcome audio, description panels and entry prefabs registered under
 * Perfabs/UI. It then runs one frame so the shop fills its panels. The tests click entries and
 * read the player's money, items, ships and the last message. Loading the shop again after a
 * purchase checks what it remembers, and moving m_ShopUpdateDate back makes the next load a new
 * day.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop as its scene file holds it: panels, description panels and entry prefabs with their
// labels and images. Ship prefabs carry the sprite the entries preview.
static class ShopScene
{
    public static Shop Load()
    {
        // Ship prefabs without a SpriteRenderer get one so their entries have a sprite to preview;
        // the filter skips prefabs that already have one, so repeated loads add nothing.
        foreach (GameObject ship in Resources.LoadAll<GameObject>("Perfabs/Ships").Where(go => !go.GetComponent<SpriteRenderer>()))
        {
            ship.AddComponent<SpriteRenderer>();
        }
        Shop shop = null;
        World.Load(() => shop = World.Add<Shop>("Shop", s =>
        {
            s.gameObject.AddComponent<Image>();
            // A single AudioSource serves all three welcome fields.
            s.m_WelcomZH = s.m_WelcomEN = s.m_WelcomJP = s.gameObject.AddComponent<AudioSource>();
            s.m_WeaponDescriptionPanel = Labelled(new GameObject("WeaponDescription").AddComponent<WeaponDescriptionPanel>()).gameObject;
            s.m_ShipDescriptionPanel = Labelled(new GameObject("ShipDescription").AddComponent<ShipDescriptionPanel>()).gameObject;
            s.m_CommodityItem = Perfab<CommodityItem>();
            s.m_CommodityShip = Perfab<CommodityShip>();
            s.m_SellItemItemPerfab = Perfab<SellItemItem>();
            s.m_SellShipItemPerfab = Perfab<SellShipItem>();
            Labelled(s);
        }));
        // One frame lets the shop fill its panels before the caller reads them.
        World.Frames(1);
        return shop;
    }

    /// <summary>
    /// Returns the T component of each direct child of the panel in child order and skips children
    /// without one; inactive children are included, so their visibility can still be checked.
    /// </summary>
    public static T[] Entries<T>(GameObject panel) where T : Component
    {
        return Enumerable.Range(0, panel.transform.childCount).Select(i => panel.transform.GetChild(i).GetComponent<T>()).Where(c => c).ToArray();
    }

    // Each empty Text, Image and GameObject field gets a child holding it.
    static T Labelled<T>(T component) where T : Component
    {
        // A RectTransform is added first so the object is a UI element; only public fields of T
        // that are still null are filled, so references set beforehand are kept.
        component.gameObject.AddComponent<RectTransform>();
        foreach (var field in typeof(T).GetFields().Where(f => f.GetValue(component) == null))
        {
            // A child is created for every null field, but only GameObject, Text and Image fields
            // are assigned.
            GameObject child = Prefabs.AddChild(component.gameObject, field.Name, true);
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(component, child);
            }
            else if (field.FieldType == typeof(Text) || field.FieldType == typeof(Image))
            {
                // AddComponent is called through reflection because the field's component type is
                // known only at run time.
                field.SetValue(component, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType).Invoke(child, null));
            }
        }
        return component;
    }

    /// <summary>
    /// Builds an entry template, fills its UI fields, registers it as the prefab at Perfabs/UI/
    /// followed by the type name, and also returns it for the shop's entry field.
    /// </summary>
    static GameObject Perfab<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        // Keeping the template inactive means it never runs Unity's update calls itself.
        go.SetActive(false);
        EngineHost.RegisterPrefab("Perfabs/UI/" + typeof(T).Name, Labelled(go.AddComponent<T>()).gameObject);
        return go;
    }
}

public class ShopBuyTests
{
    [Fact]
    public void ShopOffersTodaysGoodsAndHidesWhatWasBoughtUntilANewDay()
    {
        World.Reset();
        Shop shop = ShopScene.Load();
        CommodityItem[] items = ShopScene.Entries<CommodityItem>(shop.m_WeaponShopPanel);
        CommodityShip[] ships = ShopScene.Entries<CommodityShip>(shop.m_ShipShopPanel);
        // The shop offers 10 to 30 weapons and 3 to 8 ships.
        Assert.InRange(items.Length, 10, 30);
        Assert.InRange(ships.Length, 3, 8);
        // The bought weapon is the first entry that is neither of the two listed types, and later
        // checks find it by this index.
        int bought = System.Array.FindIndex(items, c => c.Item.m_Type != Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN && c.Item.m_Type != Item.ItemsType.WEAPON_SMALL_KINETICS_TONGUE_38);
        Item item = items[bought].Item;

        // With money one short of the price the purchase fails with a message; at 100000 both the
        // weapon and the second ship are bought, and the money left is 100000 minus both prices.
        Player.Instance.Money = item.m_Price - 1;
        items[bought].onBuyClicked();
        Assert.Equal("你钱不够", World.Messages.Last());
        Player.Instance.Money = 100000;
        items[bought].onBuyClicked();
        ships[1].onBuyClicked();
        Assert.Equal(100000 - item.m_Price - ships[1].Ship.m_ShipStruct.m_Price, Player.Instance.Money);
        // The ship purchase message quotes the ship's name, and both bought entries are then
        // hidden.
        Assert.Equal("已将\"" + ships[1].Ship.m_ShipStruct.m_Name + "\"放入船坞", World.Messages.Last());
        Assert.False(items[bought].gameObject.activeSelf || ships[1].gameObject.activeSelf);

        // A fresh load shows the same weapons in the same order, with only the bought weapon and
        // ship hidden; the player now has two ships and a single stack of one item.
        shop = ShopScene.Load();
        CommodityItem[] again = ShopScene.Entries<CommodityItem>(shop.m_WeaponShopPanel);
        Assert.Equal(items.Select(c => c.Item.m_Type), again.Select(c => c.Item.m_Type));
        Assert.Equal(items.Select((c, i) => i != bought), again.Select(c => c.gameObject.activeSelf));
        Assert.False(ShopScene.Entries<CommodityShip>(shop.m_ShipShopPanel)[1].gameObject.activeSelf);
        Assert.Equal(2, Player.Instance.m_Ships.Count);
        Assert.Equal(1, Assert.Single(Player.Instance.Items).Value.m_Number);

        // Moving the shop update date back by one and saving makes the next load a new day, so
        // every weapon and ship entry is shown again.
        Player.Instance.m_ShopUpdateDate--;
        Player.Instance.save();
        shop = ShopScene.Load();
        Assert.All(ShopScene.Entries<CommodityBase>(shop.m_WeaponShopPanel).Concat(ShopScene.Entries<CommodityBase>(shop.m_ShipShopPanel)), c => Assert.True(c.gameObject.activeSelf));
    }

    [Fact]
    public void HoldingAMachineGunBuysItAgainAndShowsItsDescriptionUntilAClickElsewhere()
    {
        World.Reset();
        Shop shop = ShopScene.Load();
        // The first entry is switched to a light machine gun, so the hold-to-buy behaviour runs on
        // a known item.
        CommodityItem entry = ShopScene.Entries<CommodityItem>(shop.m_WeaponShopPanel)[0];
        entry.Item = ItemFactory.Instance.createItem("WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN");
        WeaponDescriptionPanel weapon = shop.m_WeaponDescriptionPanel.GetComponent<WeaponDescriptionPanel>();
        ShipDescriptionPanel ship = shop.m_ShipDescriptionPanel.GetComponent<ShipDescriptionPanel>();
        Player.Instance.Money = 1000;

        // While the entry is held, nothing is bought by frame 42 and the description panel is
        // still hidden at frame 60; the release comes at frame 62.
        entry.OnPointerDown(null);
        entry.OnDown();
        World.Frames(42);
        Assert.Empty(Player.Instance.Items);
        Assert.False(weapon.gameObject.activeSelf);
        World.Frames(18);
        Assert.False(weapon.gameObject.activeSelf);
        World.Frames(2);
        entry.OnPointerUp(null);
        entry.OnUp();
        World.Frames(60);
        // Sixty frames after the release the player holds 4 of the gun, the entry is still
        // visible, and the description panel is open with damage "4".
        Assert.Equal(4, Player.Instance.Items[entry.Item.m_Type].m_Number);
        Assert.True(entry.gameObject.activeSelf);
        Assert.True(weapon.gameObject.activeSelf);
        Assert.Equal("4", weapon.m_DamageL.text);
        // Clicking a ship entry fills the ship description panel with that ship's name.
        CommodityShip hull = ShopScene.Entries<CommodityShip>(shop.m_ShipShopPanel)[0];
        hull.OnPointerClick(null);
        Assert.Equal(hull.Ship.m_ShipStruct.m_Name, ship.m_Name2.text);

        // A mouse press elsewhere, held for one frame, closes both description panels.
        EngineHost.SetMouse(Vector3.zero, true);
        World.Frames(1);
        EngineHost.SetMouse(Vector3.zero, false);
        Assert.False(weapon.gameObject.activeSelf || ship.gameObject.activeSelf);
    }

    [Fact]
    public void BlindBoxGivesARandomItemFor998()
    {
        World.Reset();
        Shop shop = ShopScene.Load();
        // The blind box shows its result through the first weapon entry.
        BlindBox box = World.Add<BlindBox>("BlindBox", b => b.m_GetItem = ShopScene.Entries<CommodityItem>(shop.m_WeaponShopPanel)[0]);
        // 997 is one short of the 998 price, so nothing is given; starting from 1000, 998 is
        // taken, leaving 2, and one item is granted with its name shown on the entry.
        Player.Instance.Money = 997;

        box.OnBuyClicked();
        Assert.Empty(Player.Instance.Items);
        Player.Instance.Money = 1000;
        box.OnBuyClicked();
        Assert.Equal(2, Player.Instance.Money);
        Item item = Assert.Single(Player.Instance.Items).Value;
        Assert.Equal(item.Name, box.m_GetItem.m_NameT.text);
    }
}
