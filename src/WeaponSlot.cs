using UnityEngine;

/// <summary>
/// 武器槽. Holds one weapon: cools it down, turns its aim toward Target and fires it on request.
/// A slot carried by a drone fires by itself at its Target once it is in range.
/// </summary>
public class WeaponSlot : Slot
{
    public Weapon m_Weapon;
    public Ship m_Ship;
    public Weapon.Level m_Level = Weapon.Level.LEVEL_SMALL;//槽能装的武器大小
    public int WeaponGroup = 1;//武器组，1到4
    public bool m_FireLicense = true;//是否允许开火
    public bool m_FireReady = false;//冷却完成
    public float ShutCooling = 0f;//冷却计时，数到武器的ShutVelocity
    public Callback OnFireCallback;//每次开火调用
    //预置里默认装的武器，NONE为空槽
    public Item.ItemsType m_DefaultWeapon = Item.ItemsType.NONE;

    private GameObject m_Target;
    /// <summary>
    /// Aim relative to the slot, so an idle turret turns with its ship.
    /// </summary>
    private Vector3 m_LocalDirection = Vector3.up;
    private bool m_IsOnFlyItem = false;

    /// <summary>
    /// While this object is alive the aim turns toward it; otherwise the aim stays where it was.
    /// </summary>
    public GameObject Target
    {
        get { return m_Target; }
        set { m_Target = value; }
    }

    /// <summary>
    /// Current aim in world space, unit length.
    /// </summary>
    public Vector3 CurrentWeaponDirection
    {
        get { return (transform.rotation * m_LocalDirection).normalized; }
        private set { m_LocalDirection = (Quaternion.Inverse(transform.rotation) * value).normalized; }
    }

    void Awake()
    {
        m_IsOnFlyItem = FindInParents<FlyItem>() != null;
        if (m_Weapon == null && m_DefaultWeapon != Item.ItemsType.NONE)
        {
            switchWeapon(ItemFactory.Instance.createItem(m_DefaultWeapon.ToString()) as Weapon, true);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (m_Weapon == null)
        {
            return;
        }

        Cooling();
        Aim();
        m_Weapon.update();

        // Drone slots have nobody to pull the trigger.
        if (m_IsOnFlyItem && m_FireReady && m_Target && m_Weapon != null)
        {
            if ((m_Target.transform.position - transform.position).magnitude <= m_Weapon.ShutRange)
            {
                fire();
            }
        }
    }

    /// <summary>
    /// Mounts weapon, or empties the slot with null. The old weapon's emitter goes with it. With
    /// force false a weapon bigger than the slot is refused; with force true it is mounted whatever
    /// its size.
    /// </summary>
    public void switchWeapon(Weapon weapon, bool force)
    {
        if (weapon != null && !force && SizeOf(weapon.m_Level) > SizeOf(m_Level))
        {
            return;
        }

        if (m_Weapon != null)
        {
            if (EmiterObject)
            {
                Destroy(EmiterObject);
            }
            EmiterObject = null;
            m_Weapon.Slot = null;
        }

        m_Weapon = weapon;
        ShutCooling = 0f;
        m_FireReady = false;

        if (m_Weapon != null)
        {
            if (!m_Ship)
            {
                m_Ship = FindInParents<Ship>();
            }
            m_Weapon.Slot = this;
            m_Weapon.Init(m_Ship, this);
            TurnEmiter();
        }
    }

    /// <summary>
    /// Shoots once when cooled down and allowed by both this slot and its ship.
    /// </summary>
    public void fire()
    {
        if (m_Weapon == null || !m_FireReady || !m_FireLicense)
        {
            return;
        }
        if (m_Ship && !m_Ship.m_FireLicense)
        {
            return;
        }

        GameObject ship = m_Ship ? m_Ship.gameObject : null;
        Vector3 position = EmiterObject ? EmiterObject.transform.position : transform.position;
        m_Weapon.FireRequst(ship, this, position, CurrentWeaponDirection);

        ShutCooling = 0f;
        m_FireReady = false;
        if (OnFireCallback != null)
        {
            OnFireCallback();
        }
    }

    /// <summary>
    /// ShutCooling counts at the ship's ShotVelocityMutiple rate up to ShutVelocity times the ship's
    /// ShotVelocityMultiply. For example 2.2 s with rate 2 and factor 0.8 is ready after 0.88 s.
    /// </summary>
    private void Cooling()
    {
        if (m_FireReady)
        {
            return;
        }
        float rate = 1f;
        float factor = 1f;
        if (m_Ship)
        {
            rate = m_Ship.ShotVelocityMutiple;
            factor = m_Ship.ShotVelocityMultiply;
        }
        ShutCooling += Time.deltaTime * rate;
        if (ShutCooling >= m_Weapon.ShutVelocity * factor)
        {
            m_FireReady = true;
        }
    }

    private void Aim()
    {
        if (m_Target && m_Target.activeInHierarchy)
        {
            Vector3 toTarget = m_Target.transform.position - transform.position;
            toTarget.z = 0f;
            if (toTarget.sqrMagnitude > 0f)
            {
                float angleMultiply = m_Ship ? m_Ship.m_WeaponAngleMultiply : 1f;
                float maxAngle = m_Weapon.TurnSpeed * angleMultiply * Time.deltaTime;
                Vector3 current = CurrentWeaponDirection;
                float angle = Vector3.SignedAngle(current, toTarget, Vector3.forward);
                CurrentWeaponDirection = Quaternion.AngleAxis(Mathf.Clamp(angle, -maxAngle, maxAngle), Vector3.forward) * current;
            }
        }
        TurnEmiter();
    }

    /// <summary>
    /// The emitter's up follows the aim, so a beam drawn along it points where the shots go.
    /// </summary>
    private void TurnEmiter()
    {
        if (!EmiterObject)
        {
            return;
        }
        float angle = Vector3.SignedAngle(Vector3.up, CurrentWeaponDirection, Vector3.forward);
        EmiterObject.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    private T FindInParents<T>() where T : Component
    {
        Transform parent = transform.parent;
        while (parent)
        {
            T component = parent.GetComponent<T>();
            if (component)
            {
                return component;
            }
            parent = parent.parent;
        }
        return null;
    }

    private static int SizeOf(Weapon.Level level)
    {
        switch (level)
        {
            case Weapon.Level.LEVEL_MIDDLE:
                return 1;
            case Weapon.Level.LEVEL_BIG:
                return 2;
            default:
                return 0;
        }
    }
}
