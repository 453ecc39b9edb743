/*
 * Configures the MATERIAL_ORE_RED_GEM item: price 2600, preview texture, spawn prefab and the
 * default 0.1 drop rate.
 */
using UnityEngine;

class RedGem : Item
{
    public RedGem()
        : base()
    {
        Name = "红宝石";
        m_Price = 2600;
        m_Type = ItemsType.MATERIAL_ORE_RED_GEM;
        Description = "红宝石";
        Perview = "Textures/Materials/Ore/RedGem";
        PerfabPath = "Perfabs/Stones/Level1/RedGem";
    }
}
