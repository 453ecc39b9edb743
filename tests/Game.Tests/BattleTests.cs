using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// A level as its scene holds it: warning, control, born point, an enemy team as TargetObj,
    /// the shut panel with its loot grid, the result buttons and the fight panel.
    /// </summary>
    internal static T AddLevel<T>(Action<T> setup = null) where T : Level
    {
        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        return World.Add<T>(typeof(T).Name, level =>
        {
            level.WarningTex = World.Add<Image>("WarningTex", null, canvas);
            level.WarningSound = level.gameObject.AddComponent<AudioSource>();
            level.BackupListener = level.gameObject.AddComponent<AudioListener>();
            level.BackupListener.enabled = false;
            level.m_Control = World.Add<Control>("Control");
            level.BornPoint = new GameObject("BornPoint");
            level.BornPoint.transform.position = new Vector3(0, -5, 0);
            level.TargetObj = World.Add<Headquarters>("Enemies").gameObject;
            level.MoneyL = World.Add<Text>("MoneyL", null, canvas);
            level.SucceedB = World.Add<Button>("SucceedB", null, canvas);
            level.LoseB = World.Add<Button>("LoseB", null, canvas);
            level.SucceedB.gameObject.SetActive(false);
            level.LoseB.gameObject.SetActive(false);
            level.ShutPanel = World.Add<LevelShutPanel>("ShutPanel", p =>
            {
                p.SucceedL = World.Add<Text>("SucceedL", null, p.gameObject);
                p.LoseL = World.Add<Text>("LoseL", null, p.gameObject);
                p.SucceedDescriptionL = World.Add<Text>("SucceedDescriptionL", null, p.gameObject);
                p.LoseDescriptionL = World.Add<Text>("LoseDescriptionL", null, p.gameObject);
                p.SopilsOfWarGrad = Prefabs.AddChild(p.gameObject, "Grid", true);
                p.ItemPerviewPerfab = Prefab<ItemPerviewIcon>("ItemPerviewIcon", i =>
                {
                    i.ItemName = World.Add<Text>("Name", null, i.gameObject);
                    i.ItemPerview = World.Add<Image>("Perview", null, i.gameObject);
                });
            }, canvas);
            level.FightPanel = World.Add<FightPanel>("FightPanel", p =>
            {
                p.m_Group1 = Prefabs.AddChild(p.gameObject, "Group1", true);
                p.m_Group2 = Prefabs.AddChild(p.gameObject, "Group2", true);
                p.m_Group3 = Prefabs.AddChild(p.gameObject, "Group3", true);
                p.m_Group4 = Prefabs.AddChild(p.gameObject, "Group4", true);
                p.m_MotherShipUI = Prefabs.AddChild(p.gameObject, "MotherShipUI", true);
                p.m_Controle = level.m_Control;
                p.m_WeaponSlotIconPerfab = Prefab<WeaponSlotIcon>("WeaponSlotIcon", i =>
                {
                    i.gameObject.AddComponent<RectTransform>();
                    i.Perview = World.Add<Image>("Perview", null, i.gameObject);
                    i.CoolingMask = World.Add<Image>("CoolingMask", null, i.gameObject).gameObject;
                }).gameObject;
            }, canvas);
            setup?.Invoke(level);
        });
    }

    internal static T Prefab<T>(string path, Action<T> setup) where T : Component
    {
        T component = World.Add<T>(path, setup);
        component.gameObject.SetActive(false);
        EngineHost.RegisterPrefab(path, component.gameObject);
        return component;
    }

    internal static Ship Enemy(Level level, Vector3 position)
    {
        Ship enemy = World.Ship<Ship>(InfluenceMG.INFLUENCE_FOLK, position, Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN);
        enemy.m_ShipStruct.m_Price = 1000;
        enemy.transform.SetParent(level.TargetObj.transform);
        return enemy;
    }

    static string SavedPlayer()
    {
        return File.ReadAllText(Path.Combine(World.SaveFolder, "Player"));
    }

    [Fact]
    public void ClearingTheEnemiesWinsPaysTheLootAndSavesProgress()
    {
        World.Reset();
        UnityEngine.Random.InitState(7);
        Prefabs.RegisterFirst().GetComponent<First>().m_WeaponSlots[1].WeaponGroup = 2;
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
        Assert.True(ship.gameObject.activeInHierarchy);
        Assert.Equal(level.BornPoint.transform.position, ship.transform.position);
        Assert.Equal(2, level.FightPanel.m_Group1.transform.childCount);
        Assert.Equal(1, level.FightPanel.m_Group2.transform.childCount);
        Assert.False(level.FightPanel.m_Group3.activeSelf);
        Assert.Equal(1.2f, ship.VelocityMutiple, 3);

        foreach (Ship enemy in enemies)
        {
            enemy.m_WeaponSlots[0].m_Weapon.m_DropRate = 1;
            enemy.m_ShipStruct.StructurePoint = 0;
        }
        World.Frames(3);

        Assert.False(level.TargetObj);
        Assert.True(level.SucceedB.gameObject.activeSelf);
        Assert.True(level.ShutPanel.SucceedL.gameObject.activeSelf);
        Assert.Equal(2, level.ShutPanel.SopilsOfWarGrad.GetComponentsInChildren<ItemPerviewIcon>().Count(i => i.ItemName.text == "轻机枪"));
        Assert.Equal(2, Player.Instance.Items[Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN].m_Number);
        int spoils = int.Parse(level.MoneyL.text);
        Assert.InRange(spoils, 20, 198);
        Assert.Equal(80 + spoils, Player.Instance.Money);
        Assert.Equal(2, Player.Instance.m_BattleLevel);
        Assert.Contains("\"BattleLevel\":2", SavedPlayer());
    }

    [Fact]
    public void LosingTheShipLosesWeaponsByChanceAndSaves()
    {
        World.Reset();
        BattleLevel1 level = null;
        World.Load(() =>
        {
            level = AddLevel<BattleLevel1>(l => l.Level = 1);
            Enemy(level, new Vector3(40, 40, 0));
        });
        Ship ship = level.m_Control.ControlShp;
        ship.m_WeaponSlots[0].m_Weapon.m_DropRate = 4;
        ship.m_WeaponSlots[1].m_Weapon.m_DropRate = 0;
        ship.m_WeaponSlots[2].m_Weapon.m_DropRate = 0;

        ship.m_ShipStruct.StructurePoint = 0;
        World.Frames(2);

        Assert.True(level.LoseB.gameObject.activeSelf);
        Assert.True(level.ShutPanel.LoseL.gameObject.activeSelf);
        Assert.False(level.ShutPanel.SucceedL.gameObject.activeSelf);
        Assert.Equal("轻机枪", Assert.Single(level.ShutPanel.SopilsOfWarGrad.GetComponentsInChildren<ItemPerviewIcon>()).ItemName.text);
        Assert.True(level.BackupListener.enabled);
        Assert.Contains("\"Weapons\":[\"\",\"WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN\"", SavedPlayer());
        Assert.Equal(1, Player.Instance.m_BattleLevel);
    }

    [Fact]
    public void EscortWinsNearTheTargetAndLosesWithTheProtectedShip()
    {
        foreach (bool arrive in new[] { true, false })
        {
            World.Reset();
            BattleLevel2 level = null;
            World.Load(() => level = AddLevel<BattleLevel2>(l =>
            {
                l.Level = 2;
                Enemy(l, new Vector3(40, 40, 0));
                l.ProtectShip = World.Ship<Ship>(InfluenceMG.INFLUENCE_EARTH, new Vector3(0, 0, 0));
                l.ProtectTarget = new GameObject("Destination");
                l.ProtectTarget.transform.position = new Vector3(0, 20, 0);
            }));
            World.Frames(5);
            Assert.True(level.enabled);

            if (arrive)
            {
                level.ProtectShip.transform.position = new Vector3(0, 14, 0);
            }
            else
            {
                level.ProtectShip.m_ShipStruct.StructurePoint = 0;
            }
            World.Frames(2);

            Assert.Equal(arrive, level.SucceedB.gameObject.activeSelf);
            Assert.Equal(!arrive, level.LoseB.gameObject.activeSelf);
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
            l.m_TimeCountMax = 2;
            l.m_TimeCountL = World.Add<Text>("TimeCount");
            l.ProtectShip = World.Ship<Ship>(InfluenceMG.INFLUENCE_EARTH, new Vector3(0, 0, 0));
            Enemy(l, new Vector3(40, 40, 0));
        }));

        World.Frames(59);
        Assert.Equal("1.00/2秒", level.m_TimeCountL.text);
        Assert.False(level.SucceedB.gameObject.activeSelf);

        World.Frames(61);
        Assert.True(level.SucceedB.gameObject.activeSelf);
        Assert.Equal(5, Player.Instance.m_BattleLevel);
    }

    [Fact]
    public void RandomFightPutsThreeMilitaryShipsUnderTheTeams()
    {
        World.Reset();
        GameObject military = World.Ship<Ship>(InfluenceMG.INFLUENCE_FOLK, Vector3.zero, Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN).gameObject;
        military.GetComponent<Ship>().m_ShipStruct.m_Rank = ShipStruct.ShipRank.RANK_MILITARY;
        military.SetActive(false);
        EngineHost.RegisterPrefab("Perfabs/Ships/Military/Raider", military);
        RandomLevel level = null;
        World.Load(() => level = AddLevel<RandomLevel>(l =>
        {
            l.m_EnemyTeam = l.TargetObj.GetComponent<Headquarters>();
            l.m_PartnerTeam = World.Add<Headquarters>("Partners");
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
        Assert.All(enemies, s => Assert.Same(partner.gameObject, s.m_WeaponSlots[0].Target));

        foreach (Ship enemy in enemies)
        {
            enemy.m_ShipStruct.StructurePoint = 0;
        }
        World.Frames(3);
        Assert.True(level.SucceedB.gameObject.activeSelf);
        Assert.True(partner);
    }
}
