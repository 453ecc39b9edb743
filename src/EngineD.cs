/*
 * Configures the MATERIAL_PROP_ENGINED item at price 400; its 0.01 drop rate weighs 10 in
 * ItemFactory.createRandomItem.
 */
using UnityEngine;

class EngineD : Item
{
    public EngineD()
        : base()
    {
        Name = "D级引擎";
        m_Price = 400;
        m_Type = ItemsType.MATERIAL_PROP_ENGINED;
        Description = "咯";
        Perview = "Textures/Materials/Prop/EngineD";
        m_DropRate = 0.01f;
    }
}
