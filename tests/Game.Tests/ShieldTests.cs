/*
 * Mounts shields into a ship's feature slots and sends damage through FlyItem.CalcDamage to check
 * what each damage type costs a shield and, once the shield is empty, the ship's structure. A
 * second case uses a shield with its own energy pool, which must hide itself and play its
 * explosion effect when the pool reaches zero. The shield prefabs come from ShotContacts, and
 * ships are placed with World.Ship for an influence.
 */
using UnityEngine;
using Xunit;
using static InfluenceMG;
using static Weapon.DamageType;

public class ShieldTests
{
    [Fact]
    public void FeatureSlotsMountShieldsBySizeThatTakeHitsByTypeBeforeTheStructure()
    {
        World.Reset();
        ShotContacts.Register<ShildFunction>("Perfabs/Feature/Small/Shild");
        World.Load();
        Ship enemy = World.Ship<Ship>(INFLUENCE_FIRE_STAR, new Vector3(20, 5, 0));
        Ship ship = World.Ship<Ship>(INFLUENCE_EARTH, new Vector3(20, 0, 0));
        FeatureSlot small = World.Add<FeatureSlot>("Small", null, ship.gameObject);
        FeatureSlot middle = World.Add<FeatureSlot>("Middle", slot => slot.Size = Slot.SlotSize.WEAPON_SIZE_MIDDLE, ship.gameObject);
        World.Frames(1);

        // The small slot gets a Shild with 300 energy at scale 3.5, the middle slot a ShildMiddle
        // with 999 at scale 5.5, and the shield takes the ship's influence.
        Shild shield = (Shild)small.Feature;
        Assert.Equal(typeof(Shild), shield.GetType());
        Assert.Equal(300, shield.Energy);
        Assert.Equal(3.5f, small.EmiterObject.transform.localScale.x);
        Assert.Equal(999, ((ShildMiddle)middle.Feature).Energy);
        Assert.Equal(5.5f, middle.EmiterObject.transform.localScale.x);
        Assert.Equal(INFLUENCE_EARTH, shield.m_Influence);

        Collider2D collider = small.EmiterObject.GetComponent<Collider2D>();
        // While the shield has energy it absorbs the hits: 10 kinetic costs 20, 10 explosion costs
        // 5 and 270 energy costs 270, leaving 300 - 20 - 5 - 270 = 5, with the structure untouched
        // at 100.
        FlyItem.CalcDamage(collider, enemy.gameObject, 10, TYPE_KINETIC);
        FlyItem.CalcDamage(collider, enemy.gameObject, 10, TYPE_EXPLOSION);
        FlyItem.CalcDamage(collider, enemy.gameObject, 270, TYPE_ENERGY);
        Assert.Equal(300 - 20 - 5 - 270, shield.Energy);
        Assert.Equal(100, ship.m_ShipStruct.StructurePoint);

        // With the shield emptied, the kinetic and explosion hits cost the structure 25 together
        // (100 - 5 - 20). The energy hit whose source is the ship itself costs nothing.
        shield.Energy = 0;
        FlyItem.CalcDamage(collider, enemy.gameObject, 10, TYPE_KINETIC);
        FlyItem.CalcDamage(collider, enemy.gameObject, 10, TYPE_EXPLOSION);
        FlyItem.CalcDamage(collider, ship.gameObject, 10, TYPE_ENERGY);
        Assert.Equal(100 - 5 - 20, ship.m_ShipStruct.StructurePoint);
        enemy.DamageMultiply = 1.5f;
        // With the enemy's damage multiplier at 1.5, 10 energy costs 15, taking the structure from
        // 75 to 60.
        FlyItem.CalcDamage(collider, enemy.gameObject, 10, TYPE_ENERGY);
        Assert.Equal(60, ship.m_ShipStruct.StructurePoint);
    }

    [Fact]
    public void ShieldWithItsOwnPoolExplodesAndHidesAtZero()
    {
        World.Reset();
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        GameObject effect = ShotContacts.Register<ParticleSystem>("Perfabs/Effect/Boom");
        World.Load();
        Ship enemy = World.Ship<Ship>(INFLUENCE_FIRE_STAR, new Vector3(20, 5, 0), Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN);
        ShildFunction shield = World.Add<ShildFunction>("Shild", s =>
        {
            s.gameObject.AddComponent<CircleCollider2D>();
            s.m_FixedEnargy = 30;
            s.m_ExplosionEffectPerfab = effect;
        });
        WeaponSlot gun = enemy.m_WeaponSlots[0];

        // One machine-gun bullet takes 8 from the pool of 30. The 44 explosion damage then brings
        // the remaining 22 to exactly 0, which deactivates the shield and starts the registered
        // explosion effect.
        World.Hit(gun.m_Weapon.Fire(enemy.gameObject, gun, enemy.transform.position, Vector3.down), shield);
        Assert.Equal(30 - 8, shield.m_FixedEnargy);
        FlyItem.CalcDamage(shield.GetComponent<Collider2D>(), enemy.gameObject, 44, TYPE_EXPLOSION);
        Assert.Equal(0, shield.m_FixedEnargy);
        Assert.False(shield.gameObject.activeSelf);
        Assert.True(Object.FindObjectOfType<ParticleSystem>().isPlaying);
    }
}
