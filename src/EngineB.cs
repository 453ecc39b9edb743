/*
 * Configures the MATERIAL_PROP_ENGINEB item at price 6000; its 0.01 drop rate weighs 10 in
 * ItemFactory.createRandomItem.
 */
using UnityEngine;

class EngineB : Item
{
    public EngineB()
        : base()
    {
        Name = "B级引擎";
        m_Price = 6000;
        m_Type = ItemsType.MATERIAL_PROP_ENGINEB;
        Description = "咯";
        Perview = "Textures/Materials/Prop/EngineB";
        m_DropRate = 0.01f;
    }
}
