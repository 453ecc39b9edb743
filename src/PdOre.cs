/*
 * Configures the MATERIAL_ORE_PD item: price 220, preview texture, spawn prefab and the default
 * 0.1 drop rate.
 */
using UnityEngine;
using LitJson;

class PdOre : Item
{
    public PdOre()
        : base()
    {
        Name = "钯矿";
        m_Price = 220;
        m_Type = ItemsType.MATERIAL_ORE_PD;
        Description = "钯矿";
        Perview = "Textures/Materials/Ore/Pd";
        PerfabPath = "Perfabs/Stones/Level1/Pd";
    }
}
