/*
 * Configures the MATERIAL_PROP_ENGINEA item at price 13000; its 0.01 drop rate weighs 10 in
 * ItemFactory.createRandomItem.
 */
using UnityEngine;

class EngineA : Item
{
    public EngineA()
        : base()
    {
        Name = "A级引擎";
        m_Price = 13000;
        m_Type = ItemsType.MATERIAL_PROP_ENGINEA;
        Description = "咯";
        Perview = "Textures/Materials/Prop/EngineA";
        m_DropRate = 0.01f;
    }
}
