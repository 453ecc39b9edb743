/*
 * Salvo launcher: Fire only loads a 30-round magazine and remembers the ship, returning no
 * projectile, and update then releases one homing missile every 0.16 seconds through the base
 * Missile.Fire from the slot's current position and aim until the magazine is empty.
 */
using UnityEngine;

public class Honeycomb_30 : Missile
{
    public Honeycomb_30()
    {
        m_Price = 888;

        m_Speciality = Speciality.RUIN;
        m_Type = Item.ItemsType.WEAPON_MIDDLE_MISSILE_HONEYCOMB_30;
        ResearchInfluence = InfluenceMG.INFLUENCE_EARTH;
        m_DamageType = DamageType.TYPE_EXPLOSION;
        m_Level = Level.LEVEL_MIDDLE;

        ShutRange = 18;
        m_TrunVelocity = 60;
        ShutVelocity = 44.4f;
        BulletFlyVelocity = 4f;
        Damage = 25f;
        m_Hp = 5;
        m_ShotErrorValueBase = 130;
        m_DropRate = 0.05f;
        m_ShotErrorValueMax = 160;

        Name = "蜂巢-30";
        Perview = "Textures/Weapon/WeaponMiddle/Honeycomb-30";
        WeaponResource = "Perfabs/Weapon/Middle/Honeycomb-30";
        BulletResource = "Perfabs/Bullet/Honey";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "地联研发的导弹集群，能够在短时间发射超量的跟踪导弹。造成大面积杀伤，难以拦截，打着又疼是该武器的代名词。当发射过一轮之后，需要大量的时间填装下一次攻击。";
    }

    private GameObject m_MultiFireShip;
    private Vector3 m_MultiFirePosition;
    private Vector3 m_MultiFireDirection;
    int m_MagazineSizeMax = 30;
    int m_MagazineSize;
    float m_ShotVelocity = 0.16f;
    float m_ContinueFireTimeCount;

    public override FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        Slot = slot;
        m_MultiFireShip = ship;
        m_MultiFireDirection = direction;
        // Calling Fire mid-salvo refills the magazine to 30 and restarts the salvo.
        m_MagazineSize = m_MagazineSizeMax;
        return null;
    }

    public override int update()
    {
        base.update();


        if (m_MagazineSize > 0)
        {
            m_ContinueFireTimeCount += Time.deltaTime;
            // The counter resets to 0 rather than subtracting, so a full salvo takes at least 30 ×
            // 0.16 = 4.8 seconds, longer at low frame rates.
            if (m_ContinueFireTimeCount >= m_ShotVelocity)
            {
                m_MagazineSize--;
                m_ContinueFireTimeCount = 0;
                // Position and aim are read from the slot on each shot, so later missiles follow
                // the weapon as the ship moves.
                MissileFunction missile = base.Fire(m_MultiFireShip, Slot, Slot.transform.position, Slot.CurrentWeaponDirection) as MissileFunction;

                if (missile)
                {
                    missile.m_Trace = true;
                }
            }

        }



        return 1;

    }

}
