using UnityEngine;
using Ether.DualityShip;

/// <summary>
/// Anything a weapon sends flying: bullets, missiles and drones. It carries the shot's figures,
/// spends Life as range and goes back to the bullet pool when it runs out. A hit deals damage
/// through CalcDamage, plays the boom effect and sends it back as well.
/// </summary>
public class FlyItem : MonoBehaviour
{
    public Vector3 FlyDirection = Vector3.up;//飞行方向
    public float FlyVelocity;//飞行速度
    public Weapon.DamageType WeaponType;//伤害类型
    public string WeaponClassName;//发射它的武器
    public string m_Influence;//发射者的势力
    public bool Death;//已经爆炸或者回收
    public Callback OnBoomCallback;
    public GameObject m_BoomEffectPerfab;//爆炸特效的预置，可以为空

    protected float Life;//剩余射程
    protected float Damage;
    protected GameObject m_Ship;//发射它的船
    protected WeaponSlot m_Slot;//发射它的武器槽
    protected Weapon m_Weapon;

    private float m_ExplotionScale = 1f;

    /// <summary>
    /// The owner ship's object, the same value as m_Ship.
    /// </summary>
    public GameObject Ship
    {
        get { return m_Ship; }
        set { m_Ship = value; }
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Sends the item back once its range is spent. Subclasses move it after this call.
    /// </summary>
    public virtual void Update()
    {
        if (Death)
        {
            return;
        }
        if (Life <= 0f)
        {
            OnRangeMax();
        }
    }

    protected virtual void OnDestroy()
    {
        FlyItemManager.Instance.RemoveFlyItem(this);
    }

    /// <summary>
    /// Sets up a shot: range is the starting Life, and ship (may be null) becomes the owner.
    /// </summary>
    public virtual void InitParameter(Vector3 position, Vector3 direction, float flyVelocity, float range, float damge, string weaponClassName, Weapon.DamageType dameageType, Ship ship, Weapon weapon)
    {
        Death = false;
        transform.position = position;
        if (direction.sqrMagnitude > 0f)
        {
            FlyDirection = direction.normalized;
        }
        transform.rotation = Quaternion.FromToRotation(Vector3.up, FlyDirection);
        FlyVelocity = flyVelocity;
        Life = range;
        Damage = damge;
        WeaponClassName = weaponClassName;
        WeaponType = dameageType;

        m_Ship = null;
        m_Influence = null;
        if (ship)
        {
            m_Ship = ship.gameObject;
            if (ship.m_ShipStruct != null)
            {
                m_Influence = ship.m_ShipStruct.m_Influence;
            }
        }

        m_Weapon = weapon;
        m_Slot = null;
        m_ExplotionScale = 1f;
        if (weapon != null)
        {
            m_Slot = weapon.Slot;
            m_ExplotionScale = weapon.m_ExplotionScale;
        }
    }

    /// <summary>
    /// A hit on anything that takes damage and is not the owner's: damage, then boom.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (Death || collision == null)
        {
            return;
        }
        Component target = FindDamageTaker(collision.gameObject);
        if (target == null || IsOwnedBy(target, UtilsGame.FindShip(m_Ship)))
        {
            return;
        }
        CalcDamage(collision, m_Ship, Damage, WeaponType);
        OnBoom();
    }

    protected virtual void OnBoom()
    {
        BoomEffect();
        Death = true;
        if (!BulletPool.get().Recycle(gameObject))
        {
            Destroy(gameObject);
        }
        if (OnBoomCallback != null)
        {
            OnBoomCallback();
        }
    }

    protected virtual void BoomEffect()
    {
        if (!m_BoomEffectPerfab)
        {
            return;
        }
        GameObject effect = Instantiate(m_BoomEffectPerfab);
        effect.transform.position = transform.position;
        effect.transform.localScale = effect.transform.localScale * m_ExplotionScale;
        ParticleSystem particle = effect.GetComponent<ParticleSystem>();
        if (particle)
        {
            particle.Play();
        }
        Destroy(effect, 3f);
    }

    /// <summary>
    /// Range spent: back to the pool, or destroyed when the pool did not hand it out.
    /// </summary>
    protected void OnRangeMax()
    {
        Death = true;
        if (!BulletPool.get().Recycle(gameObject))
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Damage from a hit on collider. The first of a shield with energy, a drone, a missile or a
    /// ship up the parent chain takes it, unless it belongs to the attacker's ship. Damage is scaled
    /// by the attacker's DamageMultiply; shields and drones apply their own type rules, a missile
    /// loses HP and booms at 0, and a ship's structure takes kinetic at half and explosion at double.
    /// </summary>
    public static void CalcDamage(Collider2D collider, GameObject attackerShip, float damage, Weapon.DamageType type)
    {
        if (collider == null)
        {
            return;
        }
        Ship attacker = UtilsGame.FindShip(attackerShip);
        Component target = FindDamageTaker(collider.gameObject);
        if (target == null || IsOwnedBy(target, attacker))
        {
            return;
        }
        if (attacker)
        {
            damage *= attacker.DamageMultiply;
        }

        ShildFunction shild = target as ShildFunction;
        if (shild)
        {
            shild.Boom(damage, type);
            return;
        }
        UAVFunction uav = target as UAVFunction;
        if (uav)
        {
            if (!uav.Death)
            {
                uav.Boom(damage, type);
            }
            return;
        }
        MissileFunction missile = target as MissileFunction;
        if (missile)
        {
            if (!missile.Death)
            {
                missile.m_HP -= damage;
                if (missile.m_HP <= 0f)
                {
                    missile.OnBoom();
                }
            }
            return;
        }
        Ship ship = target as Ship;
        if (ship && ship.m_ShipStruct != null)
        {
            switch (type)
            {
                case Weapon.DamageType.TYPE_KINETIC:
                    damage /= 2f;
                    break;
                case Weapon.DamageType.TYPE_EXPLOSION:
                    damage *= 2f;
                    break;
                default:
                    break;
            }
            ship.m_ShipStruct.StructurePoint = Mathf.Max(0f, ship.m_ShipStruct.StructurePoint - damage);
        }
    }

    /// <summary>
    /// Walks up from obj to the first thing that takes damage. A linked shield with no energy left
    /// lets the hit through to what is behind it.
    /// </summary>
    private static Component FindDamageTaker(GameObject obj)
    {
        while (obj)
        {
            ShildFunction shild = obj.GetComponent<ShildFunction>();
            if (shild && obj.activeInHierarchy && (shild.m_Shild == null || shild.m_Shild.Energy > 0f))
            {
                return shild;
            }
            UAVFunction uav = obj.GetComponent<UAVFunction>();
            if (uav)
            {
                return uav;
            }
            MissileFunction missile = obj.GetComponent<MissileFunction>();
            if (missile)
            {
                return missile;
            }
            Ship ship = obj.GetComponent<Ship>();
            if (ship)
            {
                return ship;
            }
            obj = obj.transform.parent ? obj.transform.parent.gameObject : null;
        }
        return null;
    }

    /// <summary>
    /// True when target is the ship itself or one of its parts, drones or missiles.
    /// </summary>
    private static bool IsOwnedBy(Component target, Ship ship)
    {
        if (!ship)
        {
            return false;
        }
        FlyItem item = target as FlyItem;
        if (item)
        {
            return UtilsGame.FindShip(item.m_Ship) == ship;
        }
        return UtilsGame.FindShip(target.gameObject) == ship;
    }
}
