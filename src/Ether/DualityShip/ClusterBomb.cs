/*
 * A missile that splits once. When its remaining Life falls below 8, it spawns m_SubFlyNumber
 * sub-items in a fan ahead of it and then explodes. The split flag is reset in InitParameter, so a
 * reinitialized bomb can split again.
 */
using UnityEngine;
namespace Ether.DualityShip
{
    class ClusterBomb:MissileFunction
    {
        public int m_SubFlyNumber = 3;
        /// <summary>
        /// Guards against splitting more than once per flight.
        /// </summary>
        bool m_HasSubFlyItem = true;
        public GameObject m_SubFlyItem;
        public override void InitParameter(Vector3 position, Vector3 direction, float flyVelocity, float range, float damge, string weaponClassName, Weapon.DamageType dameageType, Ship ship, Weapon weapon)
        {
            base.InitParameter(position, direction, flyVelocity, range, damge, weaponClassName, dameageType, ship, weapon);
            m_HasSubFlyItem = true;
        }
        public override void Update()
        {
            base.Update();
            // Life shrinks as the missile travels, so the split happens about 8 units before the
            // range runs out.
            if (Life < 8.0f && m_HasSubFlyItem)
            {
                FreeSons();
                m_HasSubFlyItem = false;
                OnBoom();
            }
        }
        public void FreeSons()
        {
            // Crossing the flight direction with the z axis gives a sideways vector in the 2D
            // plane. It is scaled to 0.4 units to spread the sub-items side by side.
            Vector3 offect = Vector3.Cross(this.FlyDirection, new Vector3(0, 0, 1)) * 0.4f;//偏移量
            Ship ship = null;
            // With no firing ship, the sub-items are initialized with a null ship.
            if (m_Ship)
            {
                ship = m_Ship.GetComponent<Ship>();
            }
            for (int i = 0; i < m_SubFlyNumber; i++)
            {
                FlyItem item = GameObject.Instantiate(m_SubFlyItem).GetComponent<FlyItem>();
                // Instances without a FlyItem component get no parameters.
                if (item)
                {
                    // With 3 sub-items, c is 1/6, 1/2 and 5/6, giving angles of about -13.3, 0 and
                    // 13.3 degrees. Offsets are -1, 0 and 1 steps because 3 / 2 is 1 in integer
                    // division. Each sub-item gets 1.4x speed, the remaining Life and a third of
                    // the damage.
                    float c = (i + 0.5f) / m_SubFlyNumber;
                    item.InitParameter(transform.position + offect * (i - m_SubFlyNumber / 2), Quaternion.AngleAxis(c * 40 - 20, new Vector3(0, 0, 1)) * FlyDirection, FlyVelocity * 1.4f, Life, Damage / m_SubFlyNumber, "null", WeaponType, ship,null);
                }
            }
        }
    }
}
