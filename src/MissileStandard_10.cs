/*
 * Salvo missile launcher. Fire only records the ship and slot, refills the magazine to 9 and
 * returns null. Each update then launches one missile through Missile.Fire whenever 0.25 s has
 * built up, so a full salvo takes at least 2.25 s. A new Fire call during a salvo refills it to 9.
 */
using UnityEngine;

public class MissileStandard_10 : Missile
{
    private GameObject m_MultiFireShip;

    /// <summary>
    /// Missiles left in the current salvo; zero means idle.
    /// </summary>
    private int m_MagazineSize;

    private float m_ContinueFireTimeCount;

    private int m_MagazineSizeMax = 9;

    /// <summary>
    /// Seconds between launches; at most one launch per update call, however long the frame.
    /// </summary>
    private float m_ShotVelocity = 0.25f;

    public MissileStandard_10()
    {
        m_Price = 1450;
        m_Type = Item.ItemsType.WEAPON_BIG_MISSILE_STANDARD_10;
        m_Speciality = Speciality.RUIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_FIRE_STAR;
        m_DamageType = DamageType.TYPE_EXPLOSION;
        m_Level = Level.LEVEL_BIG;
        ShutRange = 15f;
        m_TrunVelocity = 60f;
        ShutVelocity = 22.4f;
        BulletFlyVelocity = 3.7f;
        Damage = 280f;
        m_Hp = 20f;
        m_DropRate = 0.01f;
        Name = "标准-10";
        Perview = "Textures/Weapon/WeaponBig/Standard-10";
        WeaponResource = "Perfabs/Weapon/Big/Standard-10";
        BulletResource = "Perfabs/Bullet/MissileStandard01";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "标准系列内卷的结果，装载了9枚标准01火箭弹。";
    }

    public override FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        Slot = slot;
        m_MultiFireShip = ship;
        // The count is reset without checking whether a salvo is running, so repeated Fire calls
        // keep the salvo going.
        m_MagazineSize = m_MagazineSizeMax;
        return null;
    }

    public override int update()
    {
        base.update();
        if (m_MagazineSize > 0)
        {
            m_ContinueFireTimeCount += Time.deltaTime;
            if (!(m_ContinueFireTimeCount < m_ShotVelocity))
            {
                m_MagazineSize--;
                m_ContinueFireTimeCount = 0f;
                // Each launch reads the slot's current position and direction, following the
                // turret as it turns.
                base.Fire(m_MultiFireShip, Slot, Slot.transform.position, Slot.CurrentWeaponDirection);
            }
        }
        return 1;
    }
}
