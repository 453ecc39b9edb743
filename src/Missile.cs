/*
 * Base missile: fires through Weapon.Fire and, when the projectile is a MissileFunction, hands it
 * this weapon's hit points and chase target.
 */
using UnityEngine;

public class Missile : Weapon
{   
    public float m_TrunVelocity = 160;//导弹转身的速度

    public float m_Hp = 10;//导弹的生命值

    public GameObject m_Target;//如果导弹是追一个物体，那么这个变量就是追的物体
   
    public override FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        FlyItem result = base.Fire(ship, slot, position, direction);
        MissileFunction missileFunction = result as MissileFunction;
        // Other projectile types are returned untouched.
        if (missileFunction)
        {
            missileFunction.m_HP = m_Hp;
            missileFunction.m_Target = m_Target;
        }

        return result;
    }
   
}
