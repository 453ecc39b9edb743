/*
 * Drives a launched drone through three states. Each Update picks a goal from the state and turns
 * toward it at a fixed rate, or circles it when a fight-type drone is in range. It then moves,
 * spends Life by distance travelled and decides whether its own weapon slot may fire. FixedUpdate
 * finds the nearest hostile ship when there is no target. Each shot lowers ammo through the slot's
 * fire callback; no ammo or low Life sends the drone back, and touching its home slot while going
 * back recycles it.
 */
using UnityEngine;
namespace Ether.DualityShip
{
    public class UAVFunction : FlyItem
    {
        public enum State
        {
            STATE_FIGHT,//战斗状态
            STATE_PROTECTED,//保护状态
            STATE_BACK,//撤离状态
        };


        public WeaponSlot m_SlotOfUVA;
        public GameObject Target
        {
            // Any assignment, even null, forces the fight state. A null target then switches the
            // drone to protection on the next Update.
            set
            {
                m_Target = value;
                if (m_SlotOfUVA)
                {
                    m_SlotOfUVA.Target = value;
                }
                m_State = State.STATE_FIGHT;
            }
            get { return m_Target; }
        }

        public float KeepDistanceWithMother = 10;
        public GameObject m_Target;
        public int m_AmmoCapacity = 1;
        public float m_HP;
        public State m_State;
        public bool RotaDir = false;
        
        void Awake()
        {
            // m_SlotOfUVA is used here without a null check, so it must already be set when the
            // component wakes.
            m_SlotOfUVA.OnFireCallback = OnFireCallback;
        }
        void OnEnable()
        { }

        public override void Start()
        {
            base.Start();
        }
        // Update is called once per frame
        public override void Update()
        {
            base.Update();
            if (Death)
                return;
            if (m_Ship == null)
            {
                // If the mother ship is gone, the drone explodes.
                OnBoom();
                return;
            }
            // This check runs every frame and overrides the other states, so once ammo is spent
            // the drone keeps heading home.
            if(m_AmmoCapacity <= 0 || Life < 25)
            {
                m_State = State.STATE_BACK;
            }
            GameObject target = Target;
            float velocity = FlyVelocity;
            bool launch = true;
            switch (m_State)
            {
                case State.STATE_PROTECTED: //保护状态
                    target = m_Ship;
                    break;
                case State.STATE_BACK: //撤离状态
                    target = m_Slot.gameObject;
                    // The speed scales with distance to the slot. With FlyVelocity 4: at 6 units
                    // it is clamp(2)=1, giving 4; at 1.5 units it is 0.5, giving 2; at 0.3 units
                    // it is 0.1, giving 0.4, which the next line raises to 1.5.
                    velocity = Mathf.Clamp((m_Slot.transform.position - transform.position).magnitude / 3, 0.1f, 1)*FlyVelocity;
                    velocity = Mathf.Max(velocity, 1.5f);                 //加速
                    break;
                case State.STATE_FIGHT:
                    break;
            }

            // The slot learns its owning ship lazily, on the first frame both are known.
            if (m_SlotOfUVA && m_Ship && !m_SlotOfUVA.m_Ship)
            {
                m_SlotOfUVA.m_Ship = m_Ship.GetComponent<Ship>();
            }
            if (target)//计算方向
            {
                Vector3 distance = target.transform.position - this.transform.position;
                float mag = distance.magnitude;
                Missile missile = m_SlotOfUVA.m_Weapon as Missile;
                if (missile != null)
                {
                    // A missile slot may fire only while the goal is farther than a third of the
                    // missile range. The missile is aimed at m_Target, not at the state's goal.
                    launch = missile.ShutRange / 3 < mag;
                    missile.m_Target = m_Target;
                }

                float turnRate = 100;
                bool isFightType = false;
                UAV uav = m_Weapon as UAV;
                if (uav != null)
                {
                    turnRate = uav.m_TrunVelocity;
                    isFightType = uav.m_UAVType == UAV.UAVType.TYPE_FIGHT;
                }

                // The z of Cross(distance, FlyDirection) is positive when the heading lies
                // counter-clockwise of the goal direction, so the drone turns clockwise, and the
                // other way when it is negative.
                Vector3 direct = Vector3.Cross(distance, this.FlyDirection);
                float orbitRange = m_SlotOfUVA.m_Weapon.ShutRange*0.7f;
                // Inside 70% of weapon range, a fight-type drone steers toward a tangent of the
                // circle around the target instead of at it. RotaDir picks the orbit direction.
                if (isFightType && mag < orbitRange && m_State == State.STATE_FIGHT)
                {
                    if (RotaDir)
                    {
                        direct = Vector3.Cross(Vector3.Cross(distance, Vector3.forward), FlyDirection);
                    }
                    else
                    {
                        direct = -Vector3.Cross(Vector3.Cross(distance, Vector3.forward), FlyDirection);
                    }
                    
                }
                // A z of exactly 0 also turns clockwise.
                if (direct.z >= 0)
                {
                    this.FlyDirection = Quaternion.AngleAxis(turnRate * Time.deltaTime, new Vector3(0, 0, -1)) * FlyDirection;
                }
                else
                {
                    this.FlyDirection = Quaternion.AngleAxis(turnRate * Time.deltaTime, new Vector3(0, 0, 1)) * FlyDirection; 
                }
            }
            else
            {
                m_State = State.STATE_PROTECTED;
            }
       

            transform.rotation = Quaternion.FromToRotation(Vector3.up, FlyDirection);//转向的目标方向

            Vector3 fDeltaV = FlyDirection * (velocity * Time.deltaTime);
            Life -= fDeltaV.magnitude;
            transform.position += fDeltaV;
            if(m_SlotOfUVA)
                m_SlotOfUVA.m_FireLicense = m_AmmoCapacity>0 && launch;
        }

        public void FixedUpdate()
        {
            // The bool comparison uses Unity's object check, which is true for a null or destroyed
            // target. Acquisition runs only when the drone has an influence.
            if (Target == false && m_Influence != null)
            {
                // The large start value makes the first active hostile ship always accepted. With
                // the strict comparison, ties keep the earlier ship.
                float nearestDistance = 1000000000000;//最短距离
                for (int i = 0; i < ShipManager.Instance.NumShips; i++)
                {
                    Ship signShip = ShipManager.Instance.GetShip(i);
                    Ship signShipV = signShip.GetComponent<Ship>();
                    if (signShip.gameObject.activeSelf && InfluenceMG.Instance.isHostile(m_Influence, signShipV.m_ShipStruct.Influence))
                    {
                        Vector3 deltaPos = signShip.transform.position - transform.position;
                        if (deltaPos.magnitude < nearestDistance)
                        {
                            nearestDistance = deltaPos.magnitude;
                            // Each closer ship goes through the setter, which also resets the
                            // state to fight.
                            Target = signShip.gameObject;
                        }
                    }

                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void Boom(float damage, Weapon.DamageType damageType)//挨打了
        {
            // For example, 10 kinetic damage becomes 5 and 10 explosive damage becomes 20; other
            // types are applied unchanged.
            switch (damageType)
            {
                case Weapon.DamageType.TYPE_KINETIC:
                    damage = damage / 2;
                    break;
                case Weapon.DamageType.TYPE_EXPLOSION:
                    damage = damage * 2;
                    break;
                default:
                    break;
            }
            m_HP -= damage;
            if (m_HP <= 0)
                OnBoom();
        }


        protected override void OnTriggerEnter2D(Collider2D collision)//碰撞
        {
            // Only contact with its own slot while going back counts; all other collisions are
            // ignored, and base hit handling is not called.
            if (m_Slot != null && collision.gameObject == m_Slot.gameObject && m_State == State.STATE_BACK)
            {
                OnRangeMax();
                OnRecycleUAV();
            }
        }

        public override void InitParameter(Vector3 position, Vector3 direction, float flyVelocity, float range, float damge, string weaponClassName, Weapon.DamageType dameageType, Ship ship, Weapon weapon)
        {
            m_AmmoCapacity = 1;
            // The speed is scaled by a random 0.7 to 1.2. Drones above 1.0 orbit in the opposite
            // direction.
            float buff =Random.Range(0.7f, 1.2f);
            flyVelocity *= buff;
            if (buff > 1.0f) { RotaDir = true; }
            else { RotaDir = false; }
            base.InitParameter(position, direction, flyVelocity, range, damge, weaponClassName, dameageType,ship, weapon);
            // The drone is registered here and removed again both when it is destroyed and when it
            // is recycled.
            FlyItemManager.Instance.AddFlyItem(this);
            m_State = State.STATE_FIGHT;
            if (m_SlotOfUVA != null)
            {
                m_SlotOfUVA.m_FireReady = true;
            }
        }
        protected override void OnBoom()
        {
            base.OnBoom();
            OnDesctroyUAV();   
        }
        private void OnDesctroyUAV()
        {
            UAV uav = m_Weapon as UAV;
            if (uav != null)
            {
                uav.RemoveUAV(this);
            }
            FlyItemManager.Instance.RemoveFlyItem(this);
        }
        private void OnRecycleUAV()
        {
            UAV uav = m_Weapon as UAV;
            if (uav != null)
            {
                uav.Recycle(this);
            }
            FlyItemManager.Instance.RemoveFlyItem(this);
        }

        private void OnFireCallback()
        {
              // Once this reaches 0, Update withdraws the fire license and sends the drone back.
              m_AmmoCapacity--;

        }
    }
}
