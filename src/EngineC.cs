/*
 * Configures the MATERIAL_PROP_ENGINEC item at price 1000; its 0.01 drop rate weighs 10 in
 * ItemFactory.createRandomItem.
 */
using UnityEngine;

class EngineC : Item
{
    public EngineC()
        : base()
    {
        Name = "C级引擎";
        m_Price = 1000;
        m_Type = ItemsType.MATERIAL_PROP_ENGINEC;
        Description = "咯";
        Perview = "Textures/Materials/Prop/EngineC";
        m_DropRate = 0.01f;
    }
}
