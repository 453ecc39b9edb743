using UnityEngine;

/// <summary>
/// Point-defense laser that only changes settings: 4 energy damage, a 2 electric cost per Fire
/// call, a range of 5.5 and a yellow beam.
/// </summary>
internal class Wasp_S1 : Laser
{
    public Wasp_S1()
    {
        m_Price = 190;
        m_Type = Item.ItemsType.WEAPON_SMALL_LASER_WASP_S1;
        m_Speciality = Speciality.POINT_DEFENSE;
        ResearchInfluence = InfluenceMG.INFLUENCE_EARTH;
        m_ShutRange = 5.5f;
        // Laser.Init copies this into m_Attenuation, so the beam holds for 0.1 s after the last
        // Fire.
        ShutVelocity = 0.1f;
        TurnSpeed = 140f;
        m_DropRate = 0.1f;
        Name = "黄蜂-S1";
        Perview = "Textures/Weapon/WeaponSmall/Wasp-S1";
        WeaponResource = "Perfabs/Weapon/Small/Wasp-S1";
        BulletResource = "Perfabs/Bullet/GreenBullet";
        m_FireAudioResouce = "Perfabs/Audio/LaserS";
        Description = "少见的激光武器，具有优秀的导弹拦截能力，它可以" + "在瞄准导弹的瞬间击毁导弹。优秀的拦截能力带来的缺陷也很多" + "，昂贵的造价、极低的破盾能力以及不算出彩的输出。如果面" + "临大量导弹这将是最好的武器，但作为主武器很少有人用它。";
        m_DamageType = DamageType.TYPE_ENERGY;
        Damage = 4f;
        m_EnergyConsumption = 2f;
        m_StartColor = new Vector4(1f, 1f, 0f, 1f);
        m_EndColor = new Vector4(1f, 1f, 0f, 1f);
    }
}
