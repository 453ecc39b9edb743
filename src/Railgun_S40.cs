/*
 * Small railgun with a constructor that only sets stats and resources. With m_Power 140, the full
 * 15.5 base range needs m_ElectricPower of at least 140, and each shot costs min(m_ElectricPower,
 * 42).
 */
using UnityEngine;

public class Railgun_S40 : Railgun
{
    public Railgun_S40()
    {
        m_Power = 140f;
        m_Price = 75;
        m_Type = Item.ItemsType.WEAPON_SMALL_KINETICS_RAILGUN_S40;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_OTHER;
        m_ShutRange = 15.5f;
        ShutVelocity = 1.5f;
        BulletFlyVelocity = 12.8f;
        Damage = 42f;
        m_DropRate = 0.1f;
        TurnSpeed = 90f;
        m_ExplotionScale = 0.3f;
        Name = "轨道炮-S40";
        Perview = "Textures/Weapon/WeaponSmall/Railgun-S40";
        WeaponResource = "Perfabs/Weapon/Small/Railgun-S40";
        BulletResource = "Perfabs/Bullet/RailgunBullet";
        m_FireAudioResouce = "Perfabs/Audio/Xiu";
    }
}
