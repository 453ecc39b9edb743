/*
 * Configures the MATERIAL_ORE_FE item: price 14, preview texture, spawn prefab and the default 0.1
 * drop rate.
 */
using UnityEngine;

class FeOre : Item
{
    public FeOre()
        : base()
    {
        Name = "铁矿";
        m_Price = 14;
        m_Type = ItemsType.MATERIAL_ORE_FE;
        Description = "铁矿";
        Perview = "Textures/Materials/Ore/Fe";
        PerfabPath = "Perfabs/Stones/Level1/Fe";
    }
}
