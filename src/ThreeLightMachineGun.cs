/*
 * Middle-size point-defense gun that fires three Weapon.Fire shots per Fire call. Two shots are
 * offset 0.1 to each side of the given position, across the firing direction, and one comes from
 * the position itself; all three go in the same direction.
 */
using UnityEngine;

internal class ThreeLightMachineGun : Weapon
{
    private float m_ContinueFireTime = 0.1f;

    private float m_ContinueFireTimeCount;

    private int m_MultiFire;

    private UnityEngine.Vector3 m_MultiFirePosition;

    private UnityEngine.Vector3 m_MultiFireDirection;

    public ThreeLightMachineGun()
    {
        m_Price = 300;
        m_Type = Item.ItemsType.WEAPON_MIDDLE_KINETICS_THREE_LIGHT_MACHINE_GUN;
        m_Speciality = Speciality.POINT_DEFENSE;
        ResearchInfluence = InfluenceMG.INFLUENCE_OTHER;
        ShutRange = 3.5f;
        ShutVelocity = 0.1f;
        BulletFlyVelocity = 10f;
        Damage = 5f;
        TurnSpeed = 140f;
        m_DropRate = 0.18f;
        m_ExplotionScale = 0.3f;
        Name = "三管轻机枪";
        Perview = "Textures/Weapon/WeaponMiddle/ThreeLightMachineGun";
        WeaponResource = "Perfabs/Weapon/Middle/ThreeLightMachineGun";
        BulletResource = "Perfabs/Bullet/LiveBullet";
        m_FireAudioResouce = "Perfabs/Audio/Da";
        m_Level = Level.LEVEL_MIDDLE;
        Description = "加强版的轻机枪，密集的弹幕很难让飞行道具靠近";
    }

    public override FlyItem Fire(UnityEngine.GameObject ship, WeaponSlot slot, UnityEngine.Vector3 position, UnityEngine.Vector3 direction)
    {
        Slot = slot;
        // The cross product with the z axis gives the sideways vector in the XY plane; for
        // example, direction (0,1,0) gives (1,0,0). Its length follows the direction's length, and
        // so does the 0.1 spacing.
        Vector3 side = Vector3.Cross(direction, new Vector3(0f, 0f, 1f));
        Vector3 offset = side * 0.1f;
        base.Fire(ship, Slot, position + offset, direction);
        offset = side * -0.1f;
        base.Fire(ship, Slot, position + offset, direction);
        base.Fire(ship, Slot, position, direction);
        // The FlyItems from the three base calls are discarded, and null is returned.
        return null;
    }
}
