using UnityEngine;

/// <summary>
/// 护盾. The feature a FeatureSlot mounts: its emitter carries the ShildFunction that takes hits on
/// Energy. Energy starts full when loaded and refills by 5% of m_EnergyMax a second, paid one for
/// one from the ship's Electric.
/// </summary>
public class Shild : Feature
{
    public float m_EnergyMax = 300;//护盾容量
    public float m_Scale = 3.5f;//护盾的大小

    private float m_Energy;
    private float m_RecoverRate = 0.05f;
    private ShildFunction m_ShildFunction;

    /// <summary>
    /// Current energy, kept within 0 and m_EnergyMax.
    /// </summary>
    public float Energy
    {
        get { return m_Energy; }
        set { m_Energy = Mathf.Clamp(value, 0, m_EnergyMax); }
    }

    public Shild()
    {
        m_Type = ItemsType.FEATURE_SMALL_SHILD;
        Name = "护盾";
        EmiterResource = "Perfabs/Feature/Small/Shild";
        Description = "舰船的标准护盾，挡在舰体前面吸收伤害。动能弹药打在上面伤害加倍，爆炸伤害减半，能量耗尽之后会消耗电力慢慢恢复。";
        m_Energy = m_EnergyMax;
    }

    /// <summary>
    /// Links the shield object under the slot to this shield and scales it.
    /// </summary>
    public override void load(FeatureSlot slot)
    {
        Energy = m_EnergyMax;
        if (slot == null || !slot.EmiterObject)
        {
            return;
        }
        slot.EmiterObject.transform.localScale = new Vector3(m_Scale, m_Scale, 1);
        m_ShildFunction = slot.EmiterObject.GetComponent<ShildFunction>();
        if (!m_ShildFunction)
        {
            m_ShildFunction = slot.EmiterObject.AddComponent<ShildFunction>();
        }
        m_ShildFunction.m_Shild = this;
    }

    public override void unload(FeatureSlot slot)
    {
        if (m_ShildFunction)
        {
            m_ShildFunction.m_Shild = null;
        }
        m_ShildFunction = null;
        if (slot != null && slot.EmiterObject)
        {
            Object.Destroy(slot.EmiterObject);
            slot.EmiterObject = null;
        }
    }

    public override int update()
    {
        if (m_Energy >= m_EnergyMax)
        {
            return 1;
        }
        Ship ship = UtilsGame.FindShip(m_Slot);
        if (!ship || ship.m_ShipStruct == null)
        {
            return 1;
        }
        float recover = Mathf.Min(m_EnergyMax * m_RecoverRate * Time.deltaTime, m_EnergyMax - m_Energy);
        recover = Mathf.Min(recover, ship.m_ShipStruct.Electric);
        if (recover > 0)
        {
            ship.m_ShipStruct.Electric -= recover;
            Energy = m_Energy + recover;
        }
        return 1;
    }
}
