/*
 * Configures the MATERIAL_PROP_OLD_METAL item, price 20; its 0.1 drop rate becomes weight 100 in
 * createRandomItem.
 */
using UnityEngine;

class OldMetal : Item
{
    public OldMetal()
        : base()
    {
        Name = "废金属";
        m_Price = 20;
        m_Type = ItemsType.MATERIAL_PROP_OLD_METAL;
        Description = "各种各样的金属参杂在里面，分类后卖回收站应该值不少钱";
        Perview = "Textures/Materials/Prop/OldMetal";
        m_DropRate = 0.1f;
    }
}
