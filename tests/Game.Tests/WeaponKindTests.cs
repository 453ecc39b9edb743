/*
 * Tests weapon kinds fired from a player ship at (20, 0, 0): volleys, tracking missiles, railgun
 * rounds, piercing spear shots, a laser beam, cluster bombs and drones. Armed loads the world,
 * hides the player's starting ship and spawns the armed ship. It then raises shot speed 100×, sets
 * m_ElectricIncrement to 0 so electric readings show only what was spent, and runs 30 frames.
 * Flying finds live shots by their clone name, so each test registers its prefabs under
 * Perfabs/Bullet before it fires.
 */
using System.Linq;
using Ether.DualityShip;
using UnityEngine;
using Xunit;
using static Item.ItemsType;
using static InfluenceMG;

public class WeaponKindTests
{
    const string BULLET = "Perfabs/Bullet/";

    /// <summary>
    /// Keeps only objects named after the prefab path with (Clone) appended, the name
    /// Object.Instantiate gives a copy, so shots from different weapons are told apart.
    /// </summary>
    static T[] Flying<T>(string name) where T : FlyItem
    {
        return Object.FindObjectsOfType<T>().Where(item => item.name == BULLET + name + "(Clone)").ToArray();
    }

    static Ship Armed(Item.ItemsType weapon, params Item.ItemsType[] more)
    {
        World.Load();
        Player.Instance.m_Ships[0].gameObject.SetActive(false);
        // The first weapon is placed before the others, so the ship gets every listed weapon in
        // slot order.
        Ship ship = World.Ship<Ship>(INFLUENCE_PLAYER, new Vector3(20, 0, 0), more.Prepend(weapon).ToArray());
        ship.ShotVelocityMutiple = 100;
        ship.m_ShipStruct.m_ElectricIncrement = 0;
        World.Frames(30);
        return ship;
    }

    [Fact]
    public void EachKindFiresItsVolleyTrackingMissilesOrPowerScaledRoundFromOneTrigger()
    {
        World.Reset();
        World.RegisterFlyItem<Bullet>(BULLET + "LiveBullet");
        World.RegisterFlyItem<Bullet>(BULLET + "RailgunBullet");
        foreach (string missile in new[] { "Honey", "MissileStandard01", "Cupid", "Viper-S" })
        {
            World.RegisterFlyItem<MissileFunction>(BULLET + missile);
        }
        Ship ship = Armed(WEAPON_MIDDLE_KINETICS_THREE_LIGHT_MACHINE_GUN, WEAPON_MIDDLE_KINETICS_MACHINE_GUNNERY,
            WEAPON_MIDDLE_MISSILE_HONEYCOMB_30, WEAPON_BIG_MISSILE_STANDARD_10, WEAPON_SMALL_MISSILE_CUPID, WEAPON_SMALL_MISSILE_VIPER_S, WEAPON_SMALL_KINETICS_RAILGUN_S40);
        // Shots that outlast the test, so every one stays in flight.
        ship.ShotRangeMultiply = 100;
        Ship enemy = World.Ship<Ship>(INFLUENCE_FIRE_STAR, new Vector3(60, 0, 0));
        enemy.m_ShipStruct.VelocityMax = 0;

        // A single trigger of group 1 fires every slot, and the fire licence is then withdrawn so
        // later frames only carry on what this trigger launched.
        ship.fireByWeaponGourp(1);
        ship.m_FireLicense = false;
        // The trigger costs 140 × 0.3 = 42 electric, leaving 458 of 500.
        Assert.Equal(500 - 140 * 0.3f, ship.m_ShipStruct.Electric, 3);
        // The railgun round's Life is expected to be 60 / 140 × 15.5 × 100 ≈ 664.29; the final
        // factor of 100 matches the ShotRangeMultiply set above.
        Assert.Equal(60f / 140 * 15.5f * 100, World.GetField<float>(Flying<Bullet>("RailgunBullet").Single(), "Life"), 2);
        // The three-gun volley spawns bullets at x offsets -0.1, 0 and 0.1 from the ship.
        Assert.Equal(new[] { -0.1, 0, 0.1 }, Flying<Bullet>("LiveBullet").Select(b => System.Math.Round(b.transform.position.x - 20, 2)).OrderBy(x => x));
        World.Frames(620);
        // After 620 frames there are 3 volley bullets plus 120 more, tracking missiles numbering
        // 30 Honey, 2 Cupid and 1 Viper-S, and 9 untracked standard missiles with 20 HP.
        Assert.Equal(3 + 120, Flying<Bullet>("LiveBullet").Length);
        Assert.Equal(new[] { 30, 2, 1 }, new[] { "Honey", "Cupid", "Viper-S" }.Select(name => Flying<MissileFunction>(name).Count(m => m.m_Trace)));
        Assert.Equal(9, Flying<MissileFunction>("MissileStandard01").Count(m => !m.m_Trace && m.m_HP == 20));
        MissileFunction viper = Flying<MissileFunction>("Viper-S").Single();
        // The Viper-S points straight at the enemy, which cannot move because its VelocityMax is
        // 0.
        Assert.Equal(0, Vector3.Angle(viper.FlyDirection, enemy.transform.position - viper.transform.position), 0);
    }

    [Fact]
    public void SpearShotPiercesEveryShipInItsWayButItsOwn()
    {
        World.Reset();
        World.RegisterFlyItem<Bullet>(BULLET + "ShortSpear");
        Ship ship = Armed(WEAPON_SMALL_KINETICS_SHORT_SPEAR);
        // Two neutral ships sit 2 and 3.5 units above the shooter, in the line of fire.
        Ship first = World.Ship<Ship>(INFLUENCE_OTHER, new Vector3(20, 2, 0));
        Ship second = World.Ship<Ship>(INFLUENCE_OTHER, new Vector3(20, 3.5f, 0));

        ship.fireByWeaponGourp(1);
        // Runs 30 frames with the shooter's and both targets' colliders passed to ShotContacts.
        ShotContacts.Frames(30, ship.GetComponent<Collider2D>(), first.GetComponent<Collider2D>(), second.GetComponent<Collider2D>());
        // Both targets fall from 100 to 45, while the shooter keeps 100.
        Assert.Equal(new float[] { 100, 45, 45 }, new[] { ship, first, second }.Select(s => s.m_ShipStruct.StructurePoint));
    }

    [Fact]
    public void LaserBeamHitsOnlyTheFirstInItsWayPaysElectricAndFades()
    {
        World.Reset();
        ShotContacts.Register<ParticleSystem>("Perfabs/Effect/TripperBoomEnd");
        Ship ship = Armed(WEAPON_MIDDLE_LASER_TRIPPER);
        // A 20-HP missile on the Missile layer sits at (20, 2), between the ship and the target at
        // (20, 4).
        MissileFunction missile = World.Add<MissileFunction>("Missile", m =>
        {
            m.gameObject.layer = LayerMask.NameToLayer("Missile");
            m.gameObject.AddComponent<CircleCollider2D>();
            m.m_HP = 20;
            m.InitParameter(new Vector3(20, 2, 0), Vector3.down, 0, 10, 100, "Death", Weapon.DamageType.TYPE_EXPLOSION, null, null);
        });
        Ship target = World.Ship<Ship>(INFLUENCE_OTHER, new Vector3(20, 4, 0));
        LineRenderer beam = World.GetField<LineRenderer>(ship.m_WeaponSlots[0].m_Weapon, "m_Laser");

        ship.fireByWeaponGourp(1);
        // On the first pulse the beam ends at y 1.5.
        Assert.Equal(1.5f, beam.GetPosition(1).y, 3);
        World.Frames(1);
        // The second pulse destroys the missile and leaves the target untouched; with the missile
        // gone, the third pulse reaches y 3.5 and deals 13, and the three pulses cost 3 × 7 = 21
        // electric.
        ship.fireByWeaponGourp(1);
        Assert.True(missile.Death);
        Assert.Equal(100, target.m_ShipStruct.StructurePoint);
        World.Frames(1);
        ship.fireByWeaponGourp(1);
        Assert.Equal(3.5f, beam.GetPosition(1).y, 3);
        Assert.Equal(100 - 13, target.m_ShipStruct.StructurePoint);
        Assert.Equal(500 - 3 * 7, ship.m_ShipStruct.Electric);

        // With only 6 electric, less than the 7 a pulse costs, the next pulse deals nothing, and
        // the beam is hidden within 40 frames.
        ship.m_ShipStruct.Electric = 6;
        World.Frames(1);
        ship.fireByWeaponGourp(1);
        World.Frames(40);
        Assert.Equal(87, target.m_ShipStruct.StructurePoint);
        Assert.False(beam.gameObject.activeSelf);
    }

    [Fact]
    public void ClusterBombSplitsIntoThreeWeakerFasterShots()
    {
        World.Reset();
        // The sub-shot prefab is registered first and assigned to the bomb prefab's m_SubFlyItem,
        // so the split has something to spawn.
        GameObject sub = World.RegisterFlyItem<MissileFunction>(BULLET + "StandardS1");
        World.RegisterFlyItem<ClusterBomb>(BULLET + "StandardJ4").GetComponent<ClusterBomb>().m_SubFlyItem = sub;
        Ship ship = Armed(WEAPON_MIDDLE_MISSILE_STANDARDJ4);

        ship.fireByWeaponGourp(1);
        FlyItem bomb = Flying<ClusterBomb>("StandardJ4").Single();
        // The bomb has not split at 100 frames; by 110 it is hidden and three sub-shots exist,
        // each with 600 / 3 = 200 damage, speed 4 × 1.4 = 5.6 and a Life between 7 and 8.
        World.Frames(100);
        Assert.Empty(Flying<MissileFunction>("StandardS1"));
        World.Frames(10);
        Assert.False(bomb.gameObject.activeSelf);
        MissileFunction[] shots = Flying<MissileFunction>("StandardS1");
        Assert.Equal(3, shots.Length);
        Assert.All(shots, s =>
        {
            Assert.Equal(600 / 3, World.GetField<float>(s, "Damage"));
            Assert.Equal(4 * 1.4f, s.FlyVelocity, 3);
            Assert.InRange(World.GetField<float>(s, "Life"), 7, 8);
        });
    }

    [Fact]
    public void DronesLaunchFightReturnAndAreRecycledWithARefund()
    {
        World.Reset();
        World.RegisterFlyItem<Bullet>(BULLET + "LiveBullet");
        // The drone prefab gets its own weapon slot before the carrier is armed.
        GameObject perfab = World.RegisterFlyItem<UAVFunction>(BULLET + "UAV/Saber");
        perfab.GetComponent<UAVFunction>().m_SlotOfUVA = Prefabs.AddSlot(perfab, "WeaponSlot", true);
        Ship carrier = Armed(WEAPON_MIDDLE_UAV_SABER);
        Ship enemy = World.Ship<Ship>(INFLUENCE_FIRE_STAR, new Vector3(20, 6, 0));
        WeaponSlot slot = carrier.m_WeaponSlots[0];
        UAV saber = (UAV)slot.m_Weapon;
        slot.gameObject.AddComponent<CircleCollider2D>();
        carrier.ShotVelocityMutiple = 10;
        // Both ships are held still with VelocityMax 0, and the enemy's maximum structure is
        // raised to 1000.
        carrier.m_ShipStruct.VelocityMax = enemy.m_ShipStruct.VelocityMax = 0;
        enemy.m_ShipStruct.m_StructurePointMax = 1000;
        Collider2D[] colliders = { slot.GetComponent<Collider2D>(), enemy.GetComponent<Collider2D>() };

        // Waits at most 600 frames for a drone; the launch leaves electric at 300 and
        // m_LoadingCount at 1, and one frame later the drone has 110 HP.
        UAVFunction drone = null;
        for (int i = 0; i < 600 && !drone; i++)
        {
            ShotContacts.Frames(1, colliders);
            drone = Object.FindObjectOfType<UAVFunction>();
        }
        Assert.Equal(300, carrier.m_ShipStruct.Electric);
        Assert.Equal(1, saber.m_LoadingCount);
        ShotContacts.Frames(1, colliders);
        Assert.Equal(110, drone.m_HP);
        float electric = 0;
        int loaded = 0;
        // Steps until the drone goes inactive, recording electric and loading count just before
        // each step, so the last step is shown to return 150 electric and one load after the
        // drone's ammo is spent and the enemy is damaged.
        for (int i = 0; i < 3000 && drone.gameObject.activeSelf; i++)
        {
            electric = carrier.m_ShipStruct.Electric;
            loaded = saber.m_LoadingCount;
            ShotContacts.Frames(1, colliders);
        }
        Assert.False(drone.gameObject.activeSelf);
        Assert.Equal(0, drone.m_AmmoCapacity);
        Assert.True(enemy.m_ShipStruct.StructurePoint < 1000);
        Assert.Equal(electric + 150, carrier.m_ShipStruct.Electric);
        Assert.Equal(loaded + 1, saber.m_LoadingCount);
    }

    [Fact]
    public void DroneMissilesWaitUntilTheTargetIsFartherThanAThirdOfTheirRange()
    {
        World.Reset();
        World.RegisterFlyItem<MissileFunction>(BULLET + "Viper-S");
        GameObject perfab = World.RegisterFlyItem<UAVFunction>(BULLET + "UAV/Jeremy");
        // The drone's own slot is given a Viper-S launcher as its default weapon.
        WeaponSlot launcher = Prefabs.AddSlot(perfab, "WeaponSlot", true);
        launcher.m_DefaultWeapon = WEAPON_SMALL_MISSILE_VIPER_S;
        perfab.GetComponent<UAVFunction>().m_SlotOfUVA = launcher;
        Ship carrier = Armed(WEAPON_MIDDLE_UAV_JEREMY);
        Ship enemy = World.Ship<Ship>(INFLUENCE_FIRE_STAR, new Vector3(20, 6, 0));
        carrier.m_ShipStruct.VelocityMax = enemy.m_ShipStruct.VelocityMax = 0;

        UAVFunction drone = null;
        for (int i = 0; i < 600 && !drone; i++)
        {
            World.Frames(1);
            drone = Object.FindObjectOfType<UAVFunction>();
        }
        // For 120 frames the enemy is kept 3 units from the drone, and no missile is fired; once
        // it is moved 10 units away, the one missile is fired within 30 frames.
        for (int i = 0; i < 120; i++)
        {
            enemy.transform.position = drone.transform.position + new Vector3(0, 3, 0);
            World.Frames(1);
        }
        Assert.Equal(1, drone.m_AmmoCapacity);
        Assert.Empty(Flying<MissileFunction>("Viper-S"));

        enemy.transform.position = drone.transform.position + new Vector3(0, 10, 0);
        World.Frames(30);
        Assert.Equal(0, drone.m_AmmoCapacity);
        Assert.Single(Flying<MissileFunction>("Viper-S"));
    }
}
