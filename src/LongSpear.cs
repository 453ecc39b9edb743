/// <summary>
/// Middle-size kinetic weapon whose constructor sets its stats and resources. Its Fire hands the
/// shot to Weapon.Fire and then marks the returned Bullet as piercing, leaving everything else
/// about the shot to the base class.
/// </summary>
internal class LongSpear : Weapon
{
    public LongSpear()
    {
        m_Price = 488;
        m_Type = Item.ItemsType.WEAPON_MIDDLE_KINETICS_LONG_SPEAR;
        m_DamageType = DamageType.TYPE_KINETIC;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_EARTH;
        m_Level = Level.LEVEL_MIDDLE;
        ShutRange = 8f;
        ShutVelocity = 3.5f;
        BulletFlyVelocity = 9.8f;
        Damage = 180f;
        TurnSpeed = 60f;
        m_DropRate = 0.1f;
        m_ExplotionScale = 0.5f;
        Name = "长矛";
        Perview = "Textures/Weapon/WeaponMiddle/LongSpear";
        WeaponResource = "Perfabs/Weapon/Middle/LongSpear";
        BulletResource = "Perfabs/Bullet/ShortSpear";
        m_FireAudioResouce = "Perfabs/Audio/Pang";
        Description = "长矛是中型型武器中口径最大的动能武器，强力" + "的穿透力就连护盾也没办法挡住。射程相对于同系列的短矛要" + "长一些，但仍然是一块短板，虽然能够穿透护盾，但是对舰体" + "的伤害太小。";
    }
    public override FlyItem Fire(UnityEngine.GameObject ship, WeaponSlot slot, UnityEngine.Vector3 position, UnityEngine.Vector3 direction)
    {
        // Slot is assigned before the base call runs, so it already refers to this slot during
        // base.Fire.
        Slot = slot;
        // The result is returned unchanged whether it is a Bullet, another FlyItem or null; only
        // its m_Pierce flag may be altered.
        FlyItem result = base.Fire(ship, slot, position, direction);
        Bullet bullet = result as Bullet;
        // The check is false for a null or non-Bullet result, so only a real bullet gets the flag.
        if (bullet)
        {
            bullet.m_Pierce = true;
        }
        return result;
    }
}
