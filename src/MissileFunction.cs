using UnityEngine;

/// <summary>
/// A missile in flight. It flies straight like a bullet; with m_Trace on it turns toward m_Target,
/// or the nearest hostile ship when it has none, at its launcher's turn rate. Bullets and beams
/// wear down m_HP and shoot it down at zero.
/// </summary>
public class MissileFunction : FlyItem
{
    public bool m_Trace = false;//是否追踪
    public float m_HP = 10f;//导弹的生命值
    public GameObject m_Target;//追踪的目标

    /// <summary>
    /// Turn rate in degrees per second when the launcher is not a Missile weapon.
    /// </summary>
    private float m_TrunVelocity = 90f;
    private bool m_IsPerfabValueSaved = false;
    private float m_PerfabHP;
    private bool m_PerfabTrace;

    /// <summary>
    /// A pooled missile starts every flight with its prefab's HP and tracing and no target; the
    /// launcher sets its own after this.
    /// </summary>
    public override void InitParameter(Vector3 position, Vector3 direction, float flyVelocity, float range, float damge, string weaponClassName, Weapon.DamageType dameageType, Ship ship, Weapon weapon)
    {
        base.InitParameter(position, direction, flyVelocity, range, damge, weaponClassName, dameageType, ship, weapon);
        if (!m_IsPerfabValueSaved)
        {
            m_PerfabHP = m_HP;
            m_PerfabTrace = m_Trace;
            m_IsPerfabValueSaved = true;
        }
        m_HP = m_PerfabHP;
        m_Trace = m_PerfabTrace;
        m_Target = null;
    }

    public override void Update()
    {
        base.Update();
        if (Death)
        {
            return;
        }
        if (m_Trace)
        {
            Trace();
        }

        Vector3 delta = FlyDirection * (FlyVelocity * Time.deltaTime);
        Life -= delta.magnitude;
        transform.position += delta;
    }

    private void Trace()
    {
        if (!m_Target || !m_Target.activeInHierarchy)
        {
            m_Target = SearchTarget();
        }
        if (!m_Target)
        {
            return;
        }

        Vector3 toTarget = m_Target.transform.position - transform.position;
        toTarget.z = 0f;
        if (toTarget.sqrMagnitude <= 0f)
        {
            return;
        }
        Missile missile = m_Weapon as Missile;
        float maxAngle = (missile != null ? missile.m_TrunVelocity : m_TrunVelocity) * Time.deltaTime;
        float angle = Vector3.SignedAngle(FlyDirection, toTarget, Vector3.forward);
        FlyDirection = Quaternion.AngleAxis(Mathf.Clamp(angle, -maxAngle, maxAngle), Vector3.forward) * FlyDirection;
        transform.rotation = Quaternion.FromToRotation(Vector3.up, FlyDirection);
    }

    /// <summary>
    /// The nearest active ship that is hostile to the missile's influence, never its own ship. With
    /// no influence known every other ship counts.
    /// </summary>
    private GameObject SearchTarget()
    {
        if (ShipManager.Instance == null)
        {
            return null;
        }
        Ship own = UtilsGame.FindShip(m_Ship);
        GameObject nearest = null;
        float nearestDistance = float.MaxValue;
        for (int i = 0; i < ShipManager.Instance.NumShips; i++)
        {
            Ship ship = ShipManager.Instance.GetShip(i);
            if (!ship || ship == own || !ship.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (m_Influence != null && ship.m_ShipStruct != null && !InfluenceMG.Instance.isHostile(m_Influence, ship.m_ShipStruct.Influence))
            {
                continue;
            }
            float distance = (ship.transform.position - transform.position).magnitude;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = ship.gameObject;
            }
        }
        return nearest;
    }
}
