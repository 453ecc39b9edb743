/*
 * Tests the shop's sell mode on a shop built by ShopScene. The player gets 12 spears and 100 iron
 * ore and keeps the starting ship. The spear's price for the day must lie between 15% and 85% of
 * 80. The entries are then sold one at a time, in bulk with Left Shift held, by holding a button,
 * and the ship for 500. Leaving sell mode removes the sell entries and shows the buy entries
 * again, and the sale is still in place after reloading.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopSellTests
{
    [Fact]
    public void SellModeSellsItemsAtTodaysPriceAndShipsAtHalfPrice()
    {
        World.Reset();
        Shop shop = ShopScene.Load();
        Player.Instance.addItem(Item.ItemsType.WEAPON_SMALL_KINETICS_SHORT_SPEAR, 12);
        Player.Instance.addItem(Item.ItemsType.MATERIAL_ORE_FE, 100);
        Player.Instance.Money = 0;
        Item spear = Player.Instance.Items[Item.ItemsType.WEAPON_SMALL_KINETICS_SHORT_SPEAR];
        int price = (int)UtilsGame.GetPrice(spear);
        Assert.InRange(price, 80 * 0.15, 80 * 0.85);

        shop.OnSellClicked(true);
        Assert.DoesNotContain(ShopScene.Entries<CommodityItem>(shop.m_WeaponShopPanel), c => c.gameObject.activeSelf);
        SellItemItem entry = ShopScene.Entries<SellItemItem>(shop.m_WeaponShopPanel).Single();
        SellItemItem ore = ShopScene.Entries<SellItemItem>(shop.m_MaterialShopPanel).Single();
        SellShipItem ship = ShopScene.Entries<SellShipItem>(shop.m_ShipShopPanel).Single();
        Assert.Same(spear, entry.Item);
        Assert.Equal(price.ToString(), entry.m_PriceT.text);
        Assert.Equal("500", ship.m_PriceT.text);

        // A plain click sells one (12 to 11), a click with Left Shift held sells 10 (11 to 1), and
        // one more click sells the last, so 12 × price is paid and the stack is removed.
        entry.OnSellClicked();
        Assert.Equal("11", entry.m_Number.text);
        EngineHost.SetKey(KeyCode.LeftShift, true);
        entry.OnSellClicked();
        Assert.Equal("1", entry.m_Number.text);
        entry.OnSellClicked();
        EngineHost.SetKey(KeyCode.LeftShift, false);
        Assert.Equal(12 * price, Player.Instance.Money);
        Assert.False(Player.Instance.Items.ContainsKey(spear.m_Type));
        World.Frames(1);
        // After one frame the emptied sell entry has been destroyed, so it compares as false.
        Assert.False(entry);

        // Holding sell on the ore sells nothing for 42 frames, 5 to 10 in the next 60, and 12 to
        // 40 more over the following 60 frames plus 30 after release.
        ore.OnDown();
        World.Frames(42);
        Assert.Equal(100, ore.Item.m_Number);
        World.Frames(60);
        int first = 100 - ore.Item.m_Number;
        World.Frames(60);
        ore.OnUp();
        World.Frames(30);
        Assert.InRange(first, 5, 10);
        Assert.InRange(100 - ore.Item.m_Number - first, 12, 40);

        // Selling the selected ship resets the selection to -1, and reloading shows the 500 paid
        // and no ships left.
        int money = Player.Instance.Money;
        Player.Instance.SelectShip = 0;
        ship.OnSellClicked();
        Assert.Equal(-1, Player.Instance.SelectShip);
        shop.OnSellClicked(false);
        World.Frames(1);
        Assert.Empty(ShopScene.Entries<SellItemItem>(shop.m_MaterialShopPanel));
        Assert.All(ShopScene.Entries<CommodityItem>(shop.m_WeaponShopPanel), c => Assert.True(c.gameObject.activeSelf));
        ShopScene.Load();
        Assert.Equal(money + 500, Player.Instance.Money);
        Assert.Empty(Player.Instance.m_Ships);
    }
}
