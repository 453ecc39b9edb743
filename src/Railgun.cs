/*
 * Railgun base whose range and shot cost depend on the ship's m_ElectricPower relative to m_Power.
 * Fire first checks the ship, then deducts the cost from stored electric before handing off to
 * Weapon.Fire.
 */
using UnityEngine;

public class Railgun : Weapon
{
    protected float m_Power = 120f;

    public override float ShutRange
    {
        get
        {
            // Without a ship the full base range applies.
            if (m_Ship)
            {
                // For example, with m_Power 120 and m_ElectricPower 60, the ratio is 0.5 and the
                // range is 7.5 times m_ShotRangeMultiply; the ratio is capped at 1.
                return Mathf.Clamp(m_Ship.m_ShipStruct.m_ElectricPower / m_Power, 0f, 1f) * m_ShutRange * m_ShotRangeMultiply;
            }
            return m_ShutRange * m_ShotRangeMultiply;
        }
    }

    public Railgun()
    {
        m_ShutRange = 15f;
        Description = "射程远，威力大，穿透强，就是费电. 射程、伤害和消耗的电力都与舰船的最大电力输出功率呈正比";
    }

    public override FlyItem Fire(UnityEngine.GameObject ship, WeaponSlot slot, UnityEngine.Vector3 position, UnityEngine.Vector3 direction)
    {
        if (!m_Ship)
        {
            return null;
        }
        Slot = slot;
        // With m_Power 120 the cap is 36, and a ship with m_ElectricPower 20 pays 20.
        float cost = Mathf.Min(m_Ship.m_ShipStruct.m_ElectricPower, m_Power * 0.3f);
        // The comparison is strict, so electric exactly equal to the cost does not fire.
        if (m_Ship.m_ShipStruct.Electric > cost)
        {
            m_Ship.m_ShipStruct.Electric -= cost;
            return base.Fire(ship, slot, position, direction);
        }
        return null;
    }
}
