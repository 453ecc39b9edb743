/// <summary>
/// Small kinetic weapon whose constructor sets its stats and resources. Its Fire passes the shot to
/// Weapon.Fire, then sets m_Pierce on the result when it is a Bullet.
/// </summary>
internal class ShortSpear : Weapon
{
    public ShortSpear()
    {
        m_Price = 80;
        m_Type = Item.ItemsType.WEAPON_SMALL_KINETICS_SHORT_SPEAR;
        m_DamageType = DamageType.TYPE_KINETIC;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_EARTH;
        ShutRange = 5f;
        ShutVelocity = 4.2f;
        BulletFlyVelocity = 8.8f;
        Damage = 110f;
        TurnSpeed = 80f;
        m_DropRate = 0.2f;
        m_ExplotionScale = 0.3f;
        Name = "短矛";
        Perview = "Textures/Weapon/WeaponSmall/ShortSpear";
        WeaponResource = "Perfabs/Weapon/Small/ShortSpear";
        BulletResource = "Perfabs/Bullet/ShortSpear";
        m_FireAudioResouce = "Perfabs/Audio/Pang";
        Description = "短矛是小型武器中口径最大的动能武器，强力的穿透力" + "就连护盾也没办法挡住。较短的射程和较长的冷却时间是该武" + "器的短板，虽然能够穿透护盾，但是对舰体的伤害太小。";
    }

    public override FlyItem Fire(UnityEngine.GameObject ship, WeaponSlot slot, UnityEngine.Vector3 position, UnityEngine.Vector3 direction)
    {
        Slot = slot;
        // The result is returned as is; a null or non-Bullet FlyItem skips the flag.
        FlyItem result = base.Fire(ship, slot, position, direction);
        Bullet bullet = result as Bullet;
        if (bullet)
        {
            bullet.m_Pierce = true;
        }
        return result;
    }
}
