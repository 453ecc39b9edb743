/*
 * Configures the big, main-speciality Gustaf_800 weapon's stats and resources; its INFLUENCE_OTHER
 * research influence lets createRandomWeaponByLevel pick it whatever influence is requested.
 */
using UnityEngine;
using LitJson;

class Gustaf_800 : Weapon
{
    private GameObject m_MultiFireShip;
    private Vector3 m_MultiFirePosition;
    private Vector3 m_MultiFireDirection;
    public Gustaf_800()
    {
        m_Price = 8000;
        m_Type = ItemsType.WEAPON_BIG_KINETICS_GUSTAF_800;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_OTHER;
        m_Level = Level.LEVEL_BIG;
        ShutRange = 29f;
        ShutVelocity = 46.7f;
        BulletFlyVelocity = 8f;
        // A rate of 0.02 scales to weight 20 in ItemFactory.createRandomItem.
        m_DropRate = 0.02f;

        Damage = 3800;
        TurnSpeed = 15;

        m_ShotErrorValueMax = 50.0f;
        m_ShotErrorValueBase = 18f;
        m_ShotErrorValueIncrement = 1f;

        //GUI
        Name = "古斯塔夫-800";

        //发射预置
        Perview = "Textures/Weapon/WeaponBig/Gustaf-800";
        WeaponResource = "Perfabs/Weapon/Big/Gustaf-800";

        //子弹预置
        BulletResource = "Perfabs/Bullet/Gustaf";
        m_FireAudioResouce = "Perfabs/Audio/Pang";
        Description = "拥有绝对破坏力的超级巨炮，任何舰船都不想被这种巨炮打中。超远距离打击，超强破坏力，超级瞄不准，超级换弹慢。";
    }

    public override FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        // Records the firing slot on this weapon before delegating to Weapon.Fire.
        this.Slot = slot;
        return base.Fire(ship, slot, position, direction);
    }

    public override int update()
    {
        // The base result is discarded; this override always reports 1.
        base.update();
        return 1;
    }
}
