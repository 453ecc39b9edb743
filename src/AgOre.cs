/*
 * Configures the MATERIAL_ORE_AG item: price 55, preview texture, spawn prefab and the default 0.1
 * drop rate.
 */
using UnityEngine;
using LitJson;

class AgOre : Item
{
    public AgOre()
        : base()
    {
        Name = "银矿";
        m_Price = 55;
        m_Type = ItemsType.MATERIAL_ORE_AG;
        Description = "银矿";
        Perview = "Textures/Materials/Ore/Ag";
        PerfabPath = "Perfabs/Stones/Level1/Ag";
    }
}
