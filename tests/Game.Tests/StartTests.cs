/*
 * Checks game start-up. A fresh load gives a new player a single First, working item, character
 * and stock factories, a default commander, and hostility between the player and folk factions.
 * Save files written before loading are read back into Commander and Player. A save made after
 * removing the only ship reloads through SaveTests.Restart with no ships, items, characters or
 * stocks and SelectShip at -1.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneLoadsAndANewPlayerOwnsTheFirstShip()
    {
        World.Reset();
        World.Load();

        Assert.Single(Player.Instance.m_Ships);
        Assert.IsType<First>(Player.Instance.m_Ships[0]);
        Assert.NotNull(ItemFactory.Instance.createItem("WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN"));
        Assert.Equal("Human", Commander.Instance.m_Name);
        // A new commander's ID falls between 100000 and 999998.
        Assert.InRange(Commander.Instance.m_ID, 100000, 999998);
        Assert.NotNull(CharacterFactory.Instance.CreateCharacter("CHARACTER_CRAZY"));
        Assert.Equal(8, StockFactory.Instance.m_Stocks.Count);
        Assert.True(InfluenceMG.get().isHostile(InfluenceMG.INFLUENCE_PLAYER, InfluenceMG.INFLUENCE_FOLK));
    }

    [Fact]
    public void StartingWithSavesLoadsWhatWasSaved()
    {
        World.Reset();
        // The commander save holds an ID, a name, a character list whose second entry is a Bold,
        // and one stock count. The player save holds money, battle level, one ore stack and one
        // First with a railgun in its first slot and empty strings in the others.
        File.WriteAllText(Path.Combine(World.SaveFolder, "Commander.sav"),
            "{\"ID\":123456,\"Name\":\"艾达\",\"Character\":[{},{\"Kind\":\"CHARACTER_BOLD\"}],\"Stocks\":{\"LUAN_SHU\":3}}");
        File.WriteAllText(Path.Combine(World.SaveFolder, "Player"),
            "{\"Money\":500,\"BattleLevel\":3,\"SelectShip\":0,\"Items\":{\"MATERIAL_ORE_FE\":2},"
            + "\"Ships\":[{\"Kind\":\"First\",\"Name\":\"First\",\"Weapons\":[\"WEAPON_SMALL_KINETICS_RAILGUN_S40\",\"\",\"\"]}]}");

        World.Load();

        Assert.Equal(123456, Commander.Instance.m_ID);
        Assert.Equal("艾达", Commander.Instance.m_Name);
        Assert.IsType<Ether.DualityShip.Bold>(Commander.Instance.m_Characters[1]);
        Assert.Equal(3, Commander.Instance.GetStockNumber("LUAN_SHU"));
        Player player = Player.Instance;
        Assert.Equal(500, player.Money);
        Assert.Equal(3, player.m_BattleLevel);
        Assert.Equal(2, player.Items[Item.ItemsType.MATERIAL_ORE_FE].m_Number);
        Ship ship = Assert.Single(player.m_Ships);
        Assert.Same(ship, player.GetCurrentShip());
        // The loaded ship is the current ship but stays inactive, and an empty weapon string
        // leaves its slot with no weapon.
        Assert.False(ship.gameObject.activeSelf);
        Assert.Equal(Item.ItemsType.WEAPON_SMALL_KINETICS_RAILGUN_S40, ship.m_WeaponSlots[0].m_Weapon.m_Type);
        Assert.Null(ship.m_WeaponSlots[1].m_Weapon);
    }

    [Fact]
    public void ASaveOfANewPlayerWithNothingInItLoadsBackEmpty()
    {
        World.Reset();
        World.Load();
        Player.Instance.RemoveShip(Player.Instance.m_Ships[0]);
        Player.Instance.save();
        Commander.Instance.save();

        SaveTests.Restart();

        Assert.Empty(Player.Instance.m_Ships);
        Assert.Empty(Player.Instance.Items);
        Assert.Equal(-1, Player.Instance.SelectShip);
        Assert.All(Commander.Instance.m_Characters, Assert.Null);
        Assert.Empty(Commander.Instance.m_Stocks);
    }
}
