/*
 * Small railgun variant with a constructor that only sets stats and resources, inheriting
 * Railgun's power-scaled range and shot cost.
 */
using UnityEngine;

public class ChargeQuickFirer : Railgun
{
    public ChargeQuickFirer()
    {
        // With m_Power 22, a ship with m_ElectricPower 11 gets half of the 7.5 base range, and
        // each shot costs min(11, 6.6) = 6.6 electric.
        m_Power = 22f;
        m_Price = 110;
        m_Type = Item.ItemsType.WEAPON_SMALL_KINETICS_CHARGEQUICKFIRER;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_OTHER;
        m_ShutRange = 7.5f;
        ShutVelocity = 0.3f;
        BulletFlyVelocity = 12.8f;
        Damage = 15f;
        TurnSpeed = 90f;
        m_DropRate = 0.15f;
        m_ExplotionScale = 0.3f;
        Name = "电荷速射炮";
        Perview = "Textures/Weapon/WeaponSmall/ChargeQuickFirer";
        WeaponResource = "Perfabs/Weapon/Small/ChargeQuickFirer";
        BulletResource = "Perfabs/Bullet/GreenBullet";
        m_FireAudioResouce = "Perfabs/Audio/Xiu";
    }
}
