/*
 * Registers stone prefabs and checks the No23 mine level's recycle region and the break-up of a
 * level-2 stone. Stones are fed to the region's trigger handlers, which log each entry and exit.
 * Closing the level pays out small stones still inside as items and moves large ones into the
 * player's dock. The docked stone must come back unchanged after a save and reload. BIG_STONE is a
 * stone in its saved JSON form, read back through Ship.loadByJson.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiningTests
{
    /// <summary>
    /// Mass 30, purity 50 and a 3 to 1 iron-to-silver content scale; the chunk counts checked when
    /// this stone breaks come from these values.
    /// </summary>
    public const string BIG_STONE = "{\"Kind\":\"Stone\",\"Name\":\"大石头\",\"Weapons\":[],\"Mass\":30,\"Purity\":50,"
        + "\"ContentScale\":{\"MATERIAL_ORE_FE\":3,\"MATERIAL_ORE_AG\":1}}";

    static GameObject StonePrefab(string path, string name, string kind, Stone.StoneLevel level)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        Stone stone = go.AddComponent<Stone>();
        stone.m_ShipStruct.m_Name = name;
        stone.m_Kind = kind;
        stone.m_StoneLevel = level;
        EngineHost.RegisterPrefab(path, go);
        return go;
    }

    /// <summary>
    /// The iron and silver chunks and a level-2 stone, as the stone prefabs hold them.
    /// </summary>
    internal static void RegisterStones()
    {
        StonePrefab("Perfabs/Stones/Level1/Fe", "铁矿石", "MATERIAL_ORE_FE", Stone.StoneLevel.LEVLE_1);
        StonePrefab("Perfabs/Stones/Level1/Ag", "银矿石", "MATERIAL_ORE_AG", Stone.StoneLevel.LEVLE_1);
        StonePrefab("Perfabs/Stones/Level2/Big", "大石头", "NONE", Stone.StoneLevel.LEVLE_2);
    }

    static Stone NewStone(string path, Vector3 position)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
        go.transform.position = position;
        return go.GetComponent<Stone>();
    }

    static void Region(CollsionCallback region, string message, Stone stone)
    {
        // SendMessage calls the region's trigger handler by name with the stone's collider, so no
        // physics step is needed to simulate contact.
        region.gameObject.SendMessage(message, stone.GetComponent<Collider2D>());
    }

    [Fact]
    public void ClosingTheMineFieldPaysRecycledSmallStonesAndDocksLargeOnes()
    {
        World.Reset();
        RegisterStones();
        No23 level = null;
        Stone small = null, leaving = null, big = null;
        World.Load(() =>
        {
            level = BattleTests.AddLevel<No23>(l =>
            {
                l.m_RecycleRegion = World.Add<CollsionCallback>("RecycleRegion");
                BattleTests.Enemy(l, new Vector3(500, 500, 0));
            });
            small = NewStone("Perfabs/Stones/Level1/Fe", new Vector3(5, 0, 0));
            leaving = NewStone("Perfabs/Stones/Level1/Ag", new Vector3(6, 0, 0));
            big = NewStone("Perfabs/Stones/Level2/Big", new Vector3(8, 0, 0));
        });

        MineFiled_23 field = new MineFiled_23();
        // The big stone's ore kinds are exactly the field's production kinds, and each amount lies
        // between 0 and that kind's production value.
        Assert.Equal(field.ProductionList.Keys, big.OreContentList.Keys);
        Assert.All(big.OreContentList, ore => Assert.InRange(ore.Value, 0, field.ProductionList[ore.Key]));

        Region(level.m_RecycleRegion, "OnTriggerEnter2D", small);
        Region(level.m_RecycleRegion, "OnTriggerEnter2D", leaving);
        Region(level.m_RecycleRegion, "OnTriggerEnter2D", big);
        // The silver stone leaves the region before closing, so only iron is paid out and no
        // silver is added to the items.
        Region(level.m_RecycleRegion, "OnTriggerExit2D", leaving);
        Assert.Equal(new[] { "回收矿石:\"铁矿石\"", "回收矿石:\"银矿石\"", "回收矿石:\"大石头\"", "移除矿石:\"银矿石\"" }, World.Messages);

        level.OnClose();
        Assert.Equal("铁矿", level.ShutPanel.SopilsOfWarGrad.GetComponentsInChildren<ItemPerviewIcon>().Single().ItemName.text);
        Assert.Equal(1, Player.Instance.Items[Item.ItemsType.MATERIAL_ORE_FE].m_Number);
        Assert.False(Player.Instance.Items.ContainsKey(Item.ItemsType.MATERIAL_ORE_AG));
        // The large stone is not turned into items but placed in ship slot 1, after the starting
        // ship.
        Assert.Same(big, Player.Instance.m_Ships[1]);
        Assert.StartsWith("大型石头都放在船坞了", World.Messages.Last());

        // After saving and reloading, the docked stone must keep its purity, ore content, mass,
        // scale and structure; its price is purity times mass cut to an int.
        Player.Instance.save();
        World.Load();
        Stone loaded = Assert.IsType<Stone>(Player.Instance.m_Ships[1]);
        Assert.Equal(big.m_Purity, loaded.m_Purity);
        Assert.Equal(big.OreContentList, loaded.OreContentList);
        Assert.Equal(World.GetField<float>(big, "m_Mass"), World.GetField<float>(loaded, "m_Mass"));
        Assert.Equal((int)(big.m_Purity * World.GetField<float>(big, "m_Mass")), loaded.m_ShipStruct.m_Price);
        Assert.Equal(big.transform.localScale, loaded.transform.localScale);
        Assert.Equal(big.m_ShipStruct.StructurePointMax, loaded.m_ShipStruct.StructurePointMax, 3);
    }

    [Fact]
    public void LevelTwoStoneShattersIntoChunksOnlyWhenBroken()
    {
        World.Reset();
        RegisterStones();
        World.Load();
        Stone stone = Ship.loadByJson(LitJson.JsonMapper.ToObject(BIG_STONE)) as Stone;
        // Two stones come from the same JSON; the second is destroyed whole to show that
        // destruction alone does not shatter a stone, leaving one stone.
        Stone intact = Ship.loadByJson(LitJson.JsonMapper.ToObject(BIG_STONE)) as Stone;
        stone.transform.position = new Vector3(3, 4, 0);
        World.Frames(1);

        Object.Destroy(intact.gameObject);
        World.Frames(1);
        Assert.Single(Object.FindObjectsOfType<Stone>());

        // Structure at zero breaks the stone on the next frame into 25 chunks, 19 iron and 6
        // silver, each exactly one unit from the stone's position at (3, 4, 0).
        stone.m_ShipStruct.StructurePoint = 0;
        World.Frames(1);

        Stone[] chunks = Object.FindObjectsOfType<Stone>();
        Assert.Equal(19, chunks.Count(c => c.m_Kind == "MATERIAL_ORE_FE"));
        Assert.Equal(6, chunks.Count(c => c.m_Kind == "MATERIAL_ORE_AG"));
        Assert.Equal(25, chunks.Length);
        Assert.All(chunks, c => Assert.Equal(1, (c.transform.position - new Vector3(3, 4, 0)).magnitude, 3));
    }
}
