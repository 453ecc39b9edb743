using UnityEngine;

/// <summary>
/// 空间站，固定在地图的某一个区域，中，玩家保持在一定范围内，贸易港，维修 补给。
/// </summary>
public class ShipStation: Ship {

    /// <summary>
    /// Amount repaired per second.
    /// </summary>
    public float m_MaintineSpeed = 50; //每秒钟维修的量
    /// <summary>
    /// Structure points of the prefab.
    /// </summary>
    public float m_PerfabStructPoint = 1500; //预制结构点数量
   
}
