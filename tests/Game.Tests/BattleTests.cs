/*
 * Builds a battle level scene in code and checks each level type's win and lose rules, its loot,
 * its pay and its save. AddLevel creates the level with every reference its scene would hold, then
 * runs an optional setup for fields of that level type. Prefab registers inactive templates with
 * EngineHost so the game can clone them by path. Enemy makes a priced folk ship under the level's
 * TargetObj, which the level treats as the enemy team. Each test builds inside World.Load, then
 * zeroes structure points and steps frames so the level sees the outcome.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Adds a UI component on a new child of parent, with no setup callback.
    /// </summary>
    static T UI<T>(string name, GameObject parent) where T : Component => World.Add<T>(name, null, parent);

    /// <summary>
    /// A level as its scene holds it: warning, control, born point, an enemy team as TargetObj,
    /// the shut panel with its loot grid, the result buttons and the fight panel.
    /// </summary>
    internal static T AddLevel<T>(Action<T> setup = null) where T : Level
    {
        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        return World.Add<T>(typeof(T).Name, l =>
        {
            l.WarningTex = UI<Image>("WarningTex", canvas);
            l.WarningSound = l.gameObject.AddComponent<AudioSource>();
            l.BackupListener = l.gameObject.AddComponent<AudioListener>();
            // The backup listener starts disabled; the losing test expects it to be enabled once
            // the player's ship is gone.
            l.BackupListener.enabled = false;
            l.m_Control = World.Add<Control>("Control");
            l.BornPoint = new GameObject("BornPoint");
            l.BornPoint.transform.position = new Vector3(0, -5, 0);
            // TargetObj carries a Headquarters. Enemy parents ships under it, and those ships are
            // the team the level counts down.
            l.TargetObj = World.Add<Headquarters>("Enemies").gameObject;
            l.MoneyL = UI<Text>("MoneyL", canvas);
            l.SucceedB = UI<Button>("SucceedB", canvas);
            l.LoseB = UI<Button>("LoseB", canvas);
            // Both result buttons start hidden; the tests read their activeSelf as the outcome of
            // the fight.
            l.SucceedB.gameObject.SetActive(false);
            l.LoseB.gameObject.SetActive(false);
            l.ShutPanel = World.Add<LevelShutPanel>("ShutPanel", p =>
            {
                p.SucceedL = UI<Text>("SucceedL", p.gameObject);
                p.LoseL = UI<Text>("LoseL", p.gameObject);
                p.SucceedDescriptionL = UI<Text>("SucceedDescriptionL", p.gameObject);
                p.LoseDescriptionL = UI<Text>("LoseDescriptionL", p.gameObject);
                p.SopilsOfWarGrad = Prefabs.AddChild(p.gameObject, "Grid", true);
                // The icon template is registered under the path "ItemPerviewIcon". Loot reads the
                // Name label of every icon cloned into the grid.
                p.ItemPerviewPerfab = Prefab<ItemPerviewIcon>("ItemPerviewIcon", i =>
                {
                    i.ItemName = UI<Text>("Name", i.gameObject);
                    i.ItemPerview = UI<Image>("Perview", i.gameObject);
                });
            }, canvas);
            l.FightPanel = World.Add<FightPanel>("FightPanel", p =>
            {
                p.m_Group1 = Prefabs.AddChild(p.gameObject, "Group1", true);
                p.m_Group2 = Prefabs.AddChild(p.gameObject, "Group2", true);
                p.m_Group3 = Prefabs.AddChild(p.gameObject, "Group3", true);
                p.m_Group4 = Prefabs.AddChild(p.gameObject, "Group4", true);
                p.m_MotherShipUI = Prefabs.AddChild(p.gameObject, "MotherShipUI", true);
                // The fight panel shares the level's Control, so it reads the same controlled
                // ship.
                p.m_Controle = l.m_Control;
                p.m_WeaponSlotIconPerfab = Prefab<WeaponSlotIcon>("WeaponSlotIcon", i =>
                {
                    i.gameObject.AddComponent<RectTransform>();
                    i.CoolingMask = UI<Image>("CoolingMask", i.gameObject).gameObject;
                }).gameObject;
            }, canvas);
            // Runs last, so level-specific setup can use TargetObj and the other references set
            // above; for example, Enemy(l, ...) parents the new ship under l.TargetObj.
            setup?.Invoke(l);
        });
    }

    internal static T Prefab<T>(string path, Action<T> setup) where T : Component
    {
        T component = World.Add<T>(path, setup);
        // The template is kept inactive so it stays out of play; only clones made from the
        // registered path act.
        component.gameObject.SetActive(false);
        EngineHost.RegisterPrefab(path, component.gameObject);
        return component;
    }

    internal static Ship Enemy(Level level, Vector3 position)
    {
        Ship enemy = World.Ship<Ship>(InfluenceMG.INFLUENCE_FOLK, position, Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN);
        enemy.m_ShipStruct.m_Price = 1000;
        // Parenting under TargetObj is what puts the ship on the enemy team.
        enemy.transform.SetParent(level.TargetObj.transform);
        return enemy;
    }

    static string[] Loot(Level level)
    {
        // Returns the loot names in grid order, one entry per cloned icon.
        return level.ShutPanel.SopilsOfWarGrad.GetComponentsInChildren<ItemPerviewIcon>().Select(i => i.ItemName.text).ToArray();
    }

    /// <summary>
    /// Reads the saved Player file as raw text, so tests can look for a JSON key in it.
    /// </summary>
    static string SavedPlayer() => File.ReadAllText(Path.Combine(World.SaveFolder, "Player"));

    [Fact]
    public void ClearingTheEnemiesWinsPaysTheLootAndSavesProgress()
    {
        World.Reset();
        // The fixed seed makes the random rolls repeat from run to run.
        UnityEngine.Random.InitState(7);
        // Weapon slot 1 of the First template is moved to group 2, which leaves two icons under
        // Group1 and one under Group2, checked below.
        Prefabs.RegisterFirst().GetComponent<First>().m_WeaponSlots[1].WeaponGroup = 2;
        // With this one trait the ship's VelocityMutiple comes out at 1.2, as asserted below.
        Commander.Instance.m_Characters[0] = new Ether.DualityShip.Bold();
        BattleLevel1 level = null;
        Ship[] enemies = null;
        World.Load(() =>
        {
            level = AddLevel<BattleLevel1>(l => l.Level = 1);
            enemies = new[] { Enemy(level, new Vector3(40, 40, 0)), Enemy(level, new Vector3(-40, 40, 0)) };
        });

        Ship ship = Player.Instance.m_Ships[0];
        Assert.Same(ship, level.m_Control.ControlShp);
        Assert.Equal(level.BornPoint.transform.position, ship.transform.position);
        Assert.Equal(2, level.FightPanel.m_Group1.transform.childCount);
        Assert.Equal(1, level.FightPanel.m_Group2.transform.childCount);
        // Group3 is hidden because no slot uses that group.
        Assert.False(level.FightPanel.m_Group3.activeSelf);
        Assert.Equal(1.2f, ship.VelocityMutiple, 3);

        foreach (Ship enemy in enemies)
        {
            // A drop rate of 1 makes each enemy's gun drop, so two light machine gun icons appear
            // and the player's count of that item reaches 2.
            enemy.m_WeaponSlots[0].m_Weapon.m_DropRate = 1;
            enemy.m_ShipStruct.StructurePoint = 0;
        }
        // Three frames let the deaths register and the level decide the win.
        World.Frames(3);

        Assert.True(level.SucceedB.gameObject.activeSelf && level.ShutPanel.SucceedL.gameObject.activeSelf);
        Assert.Equal(2, Loot(level).Count(name => name == "轻机枪"));
        Assert.Equal(2, Player.Instance.Items[Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN].m_Number);
        int spoils = int.Parse(level.MoneyL.text);
        Assert.InRange(spoils, 20, 198);
        // The expected total assumes 80 money on hand after the reset, so MoneyL shows only the
        // spoils earned here.
        Assert.Equal(80 + spoils, Player.Instance.Money);
        // Clearing level 1 saves the reached level as 2.
        Assert.Contains("\"BattleLevel\":2", SavedPlayer());
    }

    [Fact]
    public void LosingTheShipLosesWeaponsByChanceAndSaves()
    {
        World.Reset();
        BattleLevel1 level = null;
        World.Load(() => level = AddLevel<BattleLevel1>(l => Enemy(l, new Vector3(40, 40, 0))));
        Ship ship = level.m_Control.ControlShp;
        for (int i = 0; i < 3; i++)
        {
            // Slot 0 gets DropRate 4 and the other slots 0, so in this test only slot 0's weapon
            // is lost, and it shows as the single loot icon.
            ship.m_WeaponSlots[i].m_Weapon.m_DropRate = i == 0 ? 4 : 0;
        }

        ship.m_ShipStruct.StructurePoint = 0;
        World.Frames(2);

        Assert.True(level.LoseB.gameObject.activeSelf && level.ShutPanel.LoseL.gameObject.activeSelf);
        Assert.False(level.ShutPanel.SucceedL.gameObject.activeSelf);
        Assert.Equal(new[] { "轻机枪" }, Loot(level));
        // The backup listener is on after the loss, so the scene still has an active listener.
        Assert.True(level.BackupListener.enabled);

        // The stored ship is checked after a switch to the test scene; by then only its first slot
        // is empty.
        level.gameObject.AddComponent<SceneSwiter>().switchScene(World.TEST_SCENE);
        Assert.Equal(new[] { false, true, true }, Player.Instance.m_Ships[0].m_WeaponSlots.Select(slot => slot.m_Weapon != null));
    }

    [Fact]
    public void EscortWinsNearTheTargetAndLosesWithTheProtectedShip()
    {
        // Runs the same escort level twice, once reaching the target and once losing the protected
        // ship, with a reset on each pass.
        foreach (bool arrive in new[] { true, false })
        {
            World.Reset();
            BattleLevel2 level = null;
            World.Load(() => level = AddLevel<BattleLevel2>(l =>
            {
                l.Level = 2;
                Enemy(l, new Vector3(40, 40, 0));
                l.ProtectShip = World.Ship<Ship>(InfluenceMG.INFLUENCE_EARTH, Vector3.zero);
                l.ProtectTarget = new GameObject("Destination");
                l.ProtectTarget.transform.position = new Vector3(0, 20, 0);
            }));
            World.Frames(5);
            // After five quiet frames the level is still enabled, so neither outcome has been
            // decided yet.
            Assert.True(level.enabled);

            if (arrive)
            {
                // The target is at (0,20,0), so (0,14,0) leaves 6 units between them, which counts
                // as arrival; at the start the gap was 20.
                level.ProtectShip.transform.position = new Vector3(0, 14, 0);
            }
            else
            {
                level.ProtectShip.m_ShipStruct.StructurePoint = 0;
            }
            World.Frames(2);

            Assert.Equal(arrive, level.SucceedB.gameObject.activeSelf);
            Assert.Equal(!arrive, level.LoseB.gameObject.activeSelf);
            // Winning level 2 raises BattleLevel to 3. A loss leaves it at 1, its value after a
            // reset.
            Assert.Equal(arrive ? 3 : 1, Player.Instance.m_BattleLevel);
        }
    }

    [Fact]
    public void SurvivalWinsWhenTheTimerRunsOut()
    {
        World.Reset();
        BattleLevel4 level = null;
        World.Load(() => level = AddLevel<BattleLevel4>(l =>
        {
            l.Level = 4;
            // A limit of 2 seconds. After 59 frames the label shows 1.00 of 2 seconds and no win;
            // 61 more frames pass the limit.
            l.m_TimeCountMax = 2;
            l.m_TimeCountL = World.Add<Text>("TimeCount");
            l.ProtectShip = World.Ship<Ship>(InfluenceMG.INFLUENCE_EARTH, Vector3.zero);
            Enemy(l, new Vector3(40, 40, 0));
        }));

        World.Frames(59);
        Assert.Equal("1.00/2秒", level.m_TimeCountL.text);
        Assert.False(level.SucceedB.gameObject.activeSelf);
        World.Frames(61);
        Assert.True(level.SucceedB.gameObject.activeSelf);
        // Surviving level 4 raises BattleLevel to 5.
        Assert.Equal(5, Player.Instance.m_BattleLevel);
    }

    [Fact]
    public void RandomFightPutsThreeMilitaryShipsUnderTheTeams()
    {
        World.Reset();
        Ship military = World.Ship<Ship>(InfluenceMG.INFLUENCE_OTHER, Vector3.zero, Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN);
        military.m_ShipStruct.m_Rank = ShipStruct.ShipRank.RANK_MILITARY;
        military.m_ShipStruct.m_Price = 1000;
        military.gameObject.SetActive(false);
        // The raider is the only military ship template registered here. The level spawns one
        // partner and two enemies from it, so all three have its rank and price.
        EngineHost.RegisterPrefab("Perfabs/Ships/Military/Raider", military.gameObject);
        RandomLevel level = null;
        World.Load(() => level = AddLevel<RandomLevel>(l =>
        {
            // The enemy team is TargetObj's Headquarters, so clearing it wins, as in the fixed
            // levels.
            l.m_EnemyTeam = l.TargetObj.GetComponent<Headquarters>();
            l.m_EnemyTeam.m_Influence = InfluenceMG.INFLUENCE_FIRE_STAR;
            l.m_PartnerTeam = World.Add<Headquarters>("Partners", h => h.m_Influence = InfluenceMG.INFLUENCE_EARTH);
            l.m_BornPartner = new GameObject("BornPartner");
            l.m_BornEnemy1 = new GameObject("BornEnemy1");
            l.m_BornEnemy2 = new GameObject("BornEnemy2");
            l.m_BornPartner.transform.position = new Vector3(0, 30, 0);
            l.m_BornEnemy1.transform.position = new Vector3(40, 30, 0);
            l.m_BornEnemy2.transform.position = new Vector3(-40, 30, 0);
        }));

        Ship partner = Assert.Single(level.m_PartnerTeam.GetComponentsInChildren<Ship>());
        Ship[] enemies = level.m_EnemyTeam.GetComponentsInChildren<Ship>();
        Assert.Equal(2, enemies.Length);
        Assert.All(enemies.Append(partner), s => Assert.Equal(ShipStruct.ShipRank.RANK_MILITARY, s.m_ShipStruct.m_Rank));
        // Every enemy aims at the single partner, and the partner aims at one of the two enemies.
        Assert.All(enemies, s => Assert.Same(partner.gameObject, s.m_WeaponSlots[0].Target));
        Assert.Contains(enemies, s => s.gameObject == partner.m_WeaponSlots[0].Target);

        foreach (Ship enemy in enemies)
        {
            enemy.m_ShipStruct.StructurePoint = 0;
        }
        World.Frames(3);
        Assert.True(level.SucceedB.gameObject.activeSelf);
        Assert.InRange(int.Parse(level.MoneyL.text), 20, 198);
    }
}
