/// <summary>
/// A ship's prefab data and current state. Serializable, so every copy of a ship gets its own.
/// </summary>
[System.Serializable]
public class ShipStruct
{
    public enum ShipRank
    {
        RANK_CIVIL,
        RANK_MILITARY
    }

    public string m_Name = "none";
    public string Description = "";
    public int m_Price = 0;
    public Driver.DriveLevel m_LicenseLevel = Driver.DriveLevel.LEVEL_D;
    public ShipRank m_Rank = ShipRank.RANK_CIVIL;
    public string m_Influence = InfluenceMG.INFLUENCE_OTHER;

    // 结构
    public float StructurePoint = 100;
    /// <summary>
    /// The prefab's maximum; StructurePointMax applies m_StructMultiply to it.
    /// </summary>
    public float m_StructurePointMax = 100;
    public float m_StructMultiply = 1;

    // 能量
    public float Electric = 500;
    public float m_ElectricMax = 500;
    /// <summary>
    /// Electric regained per second, up to m_ElectricMax.
    /// </summary>
    public float m_ElectricIncrement = 10;
    /// <summary>
    /// Power output, spent per second by railguns and charged shots.
    /// </summary>
    public float m_ElectricPower = 60;

    // 机动
    public float VelocityMax = 5;
    /// <summary>
    /// Degrees per second.
    /// </summary>
    public float RotateSpeedMax = 90;
    public float DetectRange = 1.5f;

    public string Influence
    {
        get { return m_Influence; }
        set { m_Influence = value; }
    }

    /// <summary>
    /// The maximum with m_StructMultiply applied. Writing it sets the base so that the result reads
    /// back: max 100 with multiplier 1.2 reads 120, and writing 240 stores 200.
    /// </summary>
    public float StructurePointMax
    {
        get { return m_StructurePointMax * m_StructMultiply; }
        set
        {
            if (m_StructMultiply == 0)
            {
                m_StructurePointMax = value;
                return;
            }
            m_StructurePointMax = value / m_StructMultiply;
        }
    }
}
