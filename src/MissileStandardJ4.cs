/*
 * Middle missile defined only by its constructor stats and resource paths; firing goes straight
 * through Missile.Fire.
 */
using UnityEngine;

public class MissileStandardJ4 : Missile
{
    public MissileStandardJ4()
    {
        m_Price = 600;

        m_Type = Item.ItemsType.WEAPON_MIDDLE_MISSILE_STANDARDJ4;
        m_Speciality = Speciality.RUIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_FIRE_STAR;
        m_DamageType = DamageType.TYPE_EXPLOSION;
        m_Level = Level.LEVEL_MIDDLE;

        // No Fire override sets m_Trace here, unlike Viper_S and Cupid, so the flag stays as
        // MissileFunction leaves it; m_TrunVelocity 60 replaces the Missile default of 160.
        ShutRange = 15;
        m_TrunVelocity = 60;
        ShutVelocity = 15.4f;
        BulletFlyVelocity = 4f;
        Damage = 600f;
        m_Hp = 40;
        m_DropRate = 0.04f;

        Name = "标准-J4";
        Perview = "Textures/Weapon/WeaponMiddle/MissileStandardJ4";
        WeaponResource = "Perfabs/Weapon/Middle/MissileStandardJ4";
        BulletResource = "Perfabs/Bullet/StandardJ4";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "标准-J4是火星空间站常用的集束弹，本身威力巨大，不制导，但是可以在中途分裂成数颗标准-S1号导弹，防不胜防。";

    }

}
