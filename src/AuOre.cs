/*
 * Configures the MATERIAL_ORE_AU item: price 128, preview texture, spawn prefab and the default
 * 0.1 drop rate.
 */
using UnityEngine;
using LitJson;

class AuOre : Item
{
    public AuOre()
        : base()
    {
        Name = "金矿";
        m_Price = 128;
        m_Type = ItemsType.MATERIAL_ORE_AU;
        Description = "金矿";
        Perview = "Textures/Materials/Ore/Au";
        PerfabPath = "Perfabs/Stones/Level1/Au";
    }
}
