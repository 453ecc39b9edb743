/*
 * Configures the big, main-speciality HugeSpear kinetic weapon and makes each Bullet it fires
 * pierce.
 */
using UnityEngine;
using LitJson;

class HugeSpear : Weapon
{
    public HugeSpear()
    {
        m_Price = 4000;
        m_Type = ItemsType.WEAPON_BIG_KINETICS_HUGE_SPEAR;
        m_DamageType = DamageType.TYPE_KINETIC;
        m_Speciality = Speciality.MAIN;
        // With INFLUENCE_EARTH, createRandomWeaponByLevel offers it only when the requested
        // influence equals that value.
        ResearchInfluence = InfluenceMG.INFLUENCE_EARTH;
        m_Level = Level.LEVEL_BIG;

        //射击距离
        ShutRange = 12f;
        //射击速度
        ShutVelocity = 4f;
        //抛射速度
        BulletFlyVelocity = 9.8f;
        //伤害
        Damage = 380;
        //转身速度
        TurnSpeed = 50;
        // Weight 20 in createRandomItem after scaling by 1000.
        m_DropRate = 0.02f;

        //GUI
        Name = "巨矛";
        //发射预置
        Perview = "Textures/Weapon/WeaponBig/HugeSpear";
        WeaponResource = "Perfabs/Weapon/Big/HugeSpear";

        //子弹预置
        BulletResource = "Perfabs/Bullet/ShortSpear";
        m_FireAudioResouce = "Perfabs/Audio/Pang";
        Description = "贯穿武器的顶尖作品";
    }

    public override FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        this.Slot = slot;
        FlyItem ret = base.Fire(ship, slot, position, direction);
        // Fire may return a FlyItem that is not a Bullet; the cast then gives null and the item is
        // returned without the pierce flag.
        Bullet bullet = ret as Bullet;
        if (bullet)
        {
            //穿透
            bullet.m_Pierce = true;
        }
        return ret;
    }
}
