/*
 * Checks that game state survives a scene switch and a simulated restart, and that unknown names
 * in a save are skipped with warnings. Restart reads every file in the save folder into memory
 * before World.Reset and writes them back afterwards, then loads the scene. Only what the game
 * wrote to disk carries over. Warnings swaps Console.Error for a StringWriter while the action
 * runs and returns what was written to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// A new run of the game: the save files kept, everything else made anew, the scene loaded.
    /// </summary>
    internal static void Restart()
    {
        Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        // Directory.GetFiles lists only the top level of the folder, so files in subfolders are
        // not carried over.
        foreach (string file in Directory.GetFiles(World.SaveFolder))
        {
            files[Path.GetFileName(file)] = File.ReadAllBytes(file);
        }
        World.Reset();
        foreach (KeyValuePair<string, byte[]> file in files)
        {
            File.WriteAllBytes(Path.Combine(World.SaveFolder, file.Key), file.Value);
        }
        World.Load();
    }

    internal static string Warnings(Action action)
    {
        TextWriter error = Console.Error;
        StringWriter warnings = new StringWriter();
        Console.SetError(warnings);
        try
        {
            action();
        }
        finally
        {
            // The original error writer is restored in finally, so an exception in the action
            // cannot leave later output going to the discarded StringWriter.
            Console.SetError(error);
        }
        return warnings.ToString();
    }

    [Fact]
    public void SwitchingSceneSavesAndEverythingComesBackAfterARestart()
    {
        World.Reset();
        SceneSwiter swicher = null;
        World.Load(() => swicher = World.Add<SceneSwiter>("SceneSwiter"));
        Player player = Player.Instance;
        player.Money = 1234;
        player.m_DriveLevel = Driver.DriveLevel.LEVEL_C;
        // Two cells of the two-dimensional licence table get different values, so a swapped index
        // or dimension would show after the reload.
        player.DriveLicenseState[4, 1] = 1;
        player.DriveLicenseState[3, 2] = 2;
        player.m_BattleLevel = 4;
        player.m_EasyOperation = true;
        player.m_UIScale = 1.5f;
        player.OpenAudio = false;
        player.m_Ships[0].m_WeaponSlots[1].switchWeapon(ItemFactory.Instance.createItem("WEAPON_SMALL_MISSILE_CUPID") as Weapon, true);
        // Slot 2 is emptied so that an empty slot's round trip through the save is checked as
        // well.
        player.m_Ships[0].m_WeaponSlots[2].switchWeapon(null, true);
        player.addItem(Item.ItemsType.MATERIAL_ORE_AU, 5);
        player.m_ShopUpdateDate = 20240102;
        player.m_WeaponShopBuyIndices.AddRange(new[] { 3, 7 });
        player.m_ShipShopBuyIndices.Add(1);
        player.SelectShip = 0;
        Commander.Instance.m_Name = "艾达";
        Commander.Instance.m_Characters[2] = CharacterFactory.Instance.CreateCharacter("CHARACTER_CALM");
        Commander.Instance.AddStockNumber("DA_MI", 7);
        int id = Commander.Instance.m_ID;

        // Switching scene saves first; one frame later the new scene's single ship, of type First,
        // already has the new missile and the five gold ore.
        swicher.switchScene(World.TEST_SCENE);
        World.Frames(1);

        Ship ship = Assert.IsType<First>(Assert.Single(Player.Instance.m_Ships));
        Assert.Equal(Item.ItemsType.WEAPON_SMALL_MISSILE_CUPID, ship.m_WeaponSlots[1].m_Weapon.m_Type);
        Assert.Equal(5, Player.Instance.Items[Item.ItemsType.MATERIAL_ORE_AU].m_Number);

        Restart();
        player = Player.Instance;
        Assert.Equal(1234, player.Money);
        Assert.Equal(Driver.DriveLevel.LEVEL_C, player.m_DriveLevel);
        Assert.Equal(1, player.DriveLicenseState[4, 1]);
        Assert.Equal(2, player.DriveLicenseState[3, 2]);
        Assert.Equal(4, player.m_BattleLevel);
        Assert.True(player.m_EasyOperation);
        Assert.Equal(1.5f, player.m_UIScale);
        Assert.False(player.OpenAudio);
        // OpenAudio false also pauses the global AudioListener when the save is reloaded.
        Assert.True(AudioListener.pause);
        ship = player.m_Ships[0];
        Assert.Equal(0, player.SelectShip);
        // Slot 0 was never changed, so it keeps its starting machine gun, while slot 1 keeps the
        // swapped missile and slot 2 stays empty.
        Assert.Equal(Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN, ship.m_WeaponSlots[0].m_Weapon.m_Type);
        Assert.Equal(Item.ItemsType.WEAPON_SMALL_MISSILE_CUPID, ship.m_WeaponSlots[1].m_Weapon.m_Type);
        Assert.Null(ship.m_WeaponSlots[2].m_Weapon);
        Assert.Equal(5, player.Items[Item.ItemsType.MATERIAL_ORE_AU].m_Number);
        Assert.Equal(20240102, player.m_ShopUpdateDate);
        Assert.Equal(new List<int> { 3, 7 }, player.m_WeaponShopBuyIndices);
        Assert.Equal(new List<int> { 1 }, player.m_ShipShopBuyIndices);
        Assert.Equal(id, Commander.Instance.m_ID);
        Assert.Equal("艾达", Commander.Instance.m_Name);
        Assert.IsType<Ether.DualityShip.Calm>(Commander.Instance.m_Characters[2]);
        Assert.Null(Commander.Instance.m_Characters[0]);
        Assert.Equal(7, Commander.Instance.GetStockNumber("DA_MI"));
        // Audio is switched back on because AudioListener.pause is global and would otherwise stay
        // paused for later tests.
        player.OpenAudio = true;
    }

    [Fact]
    public void UnknownNamesInASaveAreSkippedWithAWarning()
    {
        World.Reset();
        // The save mixes one unknown item with a known one, an unknown ship kind with a known one,
        // and on the known ship an unknown weapon name before a known one.
        File.WriteAllText(Path.Combine(World.SaveFolder, "Player"),
            "{\"Items\":{\"MATERIAL_ORE_MITHRIL\":3,\"MATERIAL_ORE_AG\":2},\"Ships\":["
            + "{\"Kind\":\"Zeppelin\",\"Name\":\"Zeppelin\",\"Weapons\":[]},"
            + "{\"Kind\":\"First\",\"Name\":\"First\",\"Weapons\":[\"WEAPON_LAUNCHER_NONE\",\"WEAPON_SMALL_MISSILE_CUPID\"]}]}");

        string warnings = SaveTests.Warnings(() => World.Load());

        Assert.Contains("not found item :MATERIAL_ORE_MITHRIL", warnings);
        Assert.Contains("not found ship :Zeppelin", warnings);
        Assert.Contains("not found weapon :WEAPON_LAUNCHER_NONE", warnings);
        // Only the known silver ore, count 2, survives the load.
        Assert.Equal(2, Assert.Single(Player.Instance.Items).Value.m_Number);
        Ship ship = Assert.Single(Player.Instance.m_Ships);
        // The unknown weapon name leaves slot 0 with the machine gun it already had, while the
        // known name fills slot 1.
        Assert.Equal(Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN, ship.m_WeaponSlots[0].m_Weapon.m_Type);
        Assert.Equal(Item.ItemsType.WEAPON_SMALL_MISSILE_CUPID, ship.m_WeaponSlots[1].m_Weapon.m_Type);
    }
}
