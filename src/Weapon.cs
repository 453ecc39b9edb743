using UnityEngine;

/// <summary>
/// A weapon item. Subclass constructors set the figures and resource paths; a WeaponSlot mounts it
/// with Init and calls update every frame. Fire takes a projectile from the bullet pool, aims it
/// with the shot error and plays the fire sound.
/// </summary>
public class Weapon : Item
{
    public enum Level
    {
        LEVEL_SMALL,
        LEVEL_MIDDLE,
        LEVEL_BIG
    }

    public enum DamageType
    {
        TYPE_KINETIC,//动能
        TYPE_EXPLOSION,//爆炸
        TYPE_ENERGY//能量
    }

    public enum Speciality
    {
        MAIN,//主武器
        RUIN,//破坏
        POINT_DEFENSE//点防御
    }

    public Level m_Level;
    public DamageType m_DamageType = DamageType.TYPE_KINETIC;
    public Speciality m_Speciality = Speciality.MAIN;
    public string ResearchInfluence;//研发的势力

    public float ShutVelocity = 1f;//两次射击之间的时间
    protected float BulletFlyVelocity = 10f;//子弹飞行速度
    public float Damage = 10f;//伤害
    public float TurnSpeed = 0f;//炮台转向速度（度每秒），0为固定朝向
    public float m_ExplotionScale = 1f;//爆炸特效的大小

    protected float m_ShutRange = 10f;
    protected float m_ShotErrorValueBase = 0f;//射击误差（度），从这里开始
    protected float m_ShotErrorValueMax = 0f;//射击误差的上限
    protected float m_ShotErrorValueIncrement = 0f;//每次射击增加的误差

    protected string WeaponResource;//炮台预置
    protected string BulletResource;//子弹预置
    protected string m_FireAudioResouce;//开火声音

    protected bool m_IsCanShot = true;
    protected Ship m_Ship;

    private WeaponSlot m_Slot;
    /// <summary>
    /// Error gathered by recent shots on top of m_ShotErrorValueBase.
    /// </summary>
    private float m_ShotErrorValue = 0f;
    private float m_ShotErrorRestTime = 0f;
    /// <summary>
    /// The gathered error starts to fall back after this long without a shot.
    /// </summary>
    private float m_ShotErrorRestDelay = 1f;

    /// <summary>
    /// The slot the weapon is mounted on. The slot sets it before Init.
    /// </summary>
    public WeaponSlot Slot
    {
        get { return m_Slot; }
        set { m_Slot = value; }
    }

    /// <summary>
    /// The owner ship's range multiplier, 1 with no ship.
    /// </summary>
    protected float m_ShotRangeMultiply
    {
        get
        {
            if (m_Ship)
            {
                return m_Ship.ShotRangeMultiply;
            }
            return 1f;
        }
    }

    /// <summary>
    /// Range of a shot, also the starting Life of each projectile. The setter writes the base range.
    /// </summary>
    public virtual float ShutRange
    {
        get { return m_ShutRange * m_ShotRangeMultiply; }
        set { m_ShutRange = value; }
    }

    /// <summary>
    /// Weapons that set no level, such as Cupid, stay small.
    /// </summary>
    public Weapon()
    {
        m_Level = Level.LEVEL_SMALL;
    }

    /// <summary>
    /// Mounts the weapon: the prefab at WeaponResource becomes the slot's emitter, kept at its local
    /// transform under the slot.
    /// </summary>
    public virtual void Init(Ship ship, WeaponSlot slot)
    {
        m_Ship = ship;
        if (slot != null)
        {
            Slot = slot;
        }
        m_ShotErrorValue = 0f;
        m_ShotErrorRestTime = 0f;

        if (Slot == null)
        {
            return;
        }

        GameObject emiter = null;
        if (!string.IsNullOrEmpty(WeaponResource))
        {
            GameObject perfab = Resources.Load<GameObject>(WeaponResource);
            if (perfab)
            {
                emiter = Object.Instantiate(perfab);
            }
        }
        // Beams and drones need an emitter to hang on, even without a prefab.
        if (!emiter)
        {
            emiter = new GameObject("Emiter");
        }
        emiter.transform.SetParent(Slot.transform, false);
        Slot.EmiterObject = emiter;
    }

    /// <summary>
    /// What the slot calls to shoot. Drones override it; everything else fires at once.
    /// </summary>
    public virtual FlyItem FireRequst(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        if (!m_IsCanShot)
        {
            return null;
        }
        return Fire(ship, slot, position, direction);
    }

    /// <summary>
    /// One projectile from the bullet pool, sent from position along direction turned by the shot
    /// error. Returns null when there is no projectile to send.
    /// </summary>
    public virtual FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        if (slot != null)
        {
            Slot = slot;
        }
        if (string.IsNullOrEmpty(BulletResource))
        {
            return null;
        }

        GameObject bullet = BulletPool.get().GetObject(BulletResource);
        if (!bullet)
        {
            return null;
        }
        FlyItem item = bullet.GetComponent<FlyItem>();
        if (!item)
        {
            if (!BulletPool.get().Recycle(bullet))
            {
                Object.Destroy(bullet);
            }
            return null;
        }

        Ship owner = null;
        if (ship)
        {
            owner = ship.GetComponent<Ship>();
        }
        item.InitParameter(position, ShotErrorDirection(direction), BulletFlyVelocity, ShutRange, Damage, GetType().Name, m_DamageType, owner, this);
        PlayFireSound(owner, position);
        return item;
    }

    /// <summary>
    /// Called by the slot every frame. Returns 1 while mounted, 0 otherwise.
    /// </summary>
    public virtual int update()
    {
        // The slot may learn its ship later (drone slots do), so the owner follows it.
        if (Slot != null && Slot.m_Ship)
        {
            m_Ship = Slot.m_Ship;
        }

        // After a pause in firing the gathered error falls back to the base, the whole span in 2 s.
        m_ShotErrorRestTime += Time.deltaTime;
        if (m_ShotErrorRestTime > m_ShotErrorRestDelay && m_ShotErrorValue > 0f)
        {
            float span = Mathf.Max(m_ShotErrorValueMax - m_ShotErrorValueBase, 0f);
            m_ShotErrorValue = Mathf.MoveTowards(m_ShotErrorValue, 0f, span * 0.5f * Time.deltaTime);
        }

        return Slot != null ? 1 : 0;
    }

    protected void PlayFireSound(Ship ship, Vector3 position)
    {
        if (string.IsNullOrEmpty(m_FireAudioResouce))
        {
            return;
        }
        SoundsPool.get().PlaySound(m_FireAudioResouce, position, 100);
    }

    /// <summary>
    /// Turns the direction by a random angle within the current error, from -error/2 to error/2,
    /// then lets the error grow by the increment up to the max.
    /// </summary>
    private Vector3 ShotErrorDirection(Vector3 direction)
    {
        float max = Mathf.Max(m_ShotErrorValueMax, m_ShotErrorValueBase);
        float error = Mathf.Min(m_ShotErrorValueBase + m_ShotErrorValue, max);
        m_ShotErrorValue = Mathf.Min(m_ShotErrorValue + m_ShotErrorValueIncrement, max - m_ShotErrorValueBase);
        m_ShotErrorRestTime = 0f;

        if (error <= 0f)
        {
            return direction;
        }
        return Quaternion.AngleAxis(Random.Range(-error / 2f, error / 2f), Vector3.forward) * direction;
    }
}
