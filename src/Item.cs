/*
 * Base data for every item: type, price, count, drop rate and display strings, held in public
 * fields that subclasses set in their constructors. The ItemsType enum both identifies kinds and,
 * through its BEGIN and END markers, groups them into weapon, feature and material ranges; its
 * identifier text is the key the item registry uses.
 */
using UnityEngine;
using LitJson;

// 最基础的物品 没有负重信息啥的 。。。(7-2)
public class Item
{
    /// <summary>
    /// Order matters: ItemFactory tests ranges with strict comparisons against the BEGIN and END
    /// markers, so a new kind must sit between its group's markers, and renaming an entry changes
    /// its registry key and the ore keys Stone saves.
    /// </summary>
    public enum ItemsType
    {
        NONE,

        WEAPON_BEGIN,
        //小型-近程
        WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN,
        WEAPON_SMALL_KINETICS_TONGUE_38,
        WEAPON_SMALL_KINETICS_SHORT_SPEAR,
        WEAPON_SMALL_KINETICS_RAILGUN_S40,        
        WEAPON_SMALL_KINETICS_CHARGEQUICKFIRER,
        //小型-中程
        WEAPON_MIDDLE_KINETICS_AUTO_GUNNERY,
        WEAPON_MIDDLE_KINETICS_SUNSET_GROW,
        //中型-远程
        WEAPON_MIDDLE_KINETICS_MACHINE_GUNNERY,
        WEAPON_MIDDLE_KINETICS_LONG_SPEAR,

        WEAPON_MIDDLE_KINETICS_THREE_LIGHT_MACHINE_GUN,
        //大型-远远远程
        WEAPON_BIG_KINETICS_GUSTAF_800,
        WEAPON_BIG_KINETICS_HUGE_SPEAR,

        //近程
        WEAPON_SMALL_WEATHERMONKEY,
        //中程
        WEAPON_SMALL_MISSILE_STANDARD01,
        WEAPON_SMALL_MISSILE_DEATH,
        //远程
        WEAPON_SMALL_MISSILE_VIPER_S,
        WEAPON_SMALL_MISSILE_CUPID,

        //中程
        WEAPON_MIDDLE_MISSILE_STANDARDJ4,
        WEAPON_MIDDLE_MISSILE_HONEYCOMB_30,
        //大型武器
        WEAPON_BIG_MISSILE_STANDARD_10,

        // 小型能量武器
        WEAPON_SMALL_LASER_WASP_S1,
        // 中型能量武器
        WEAPON_MIDDLE_LASER_TRIPPER,

        WEAPON_MIDDLE_UAV_SABER,
        WEAPON_MIDDLE_UAV_JEREMY,

        WEAPON_END,

        FEATURE_BEGIN,

        FEATURE_SMALL_SHILD,
        FEATURE_MIDDLE_SHILD,

        FEATURE_BIG_SHILD,

        FEATURE_END,

        MATERIAL_BEGIN,
        MATERIAL_ORE_FE,
        MATERIAL_ORE_AG,
        MATERIAL_ORE_AU,
        MATERIAL_ORE_PD,
        MATERIAL_ORE_RED_GEM,

        MATERIAL_PROP_OLD_METAL,

        MATERIAL_PROP_ENGINEA,
        MATERIAL_PROP_ENGINEB,
        MATERIAL_PROP_ENGINEC,
        MATERIAL_PROP_ENGINED,

        MATERIAL_END
    }

    public ItemsType m_Type;
    //价格
    public int m_Price = 1;
    //物品的数量
    /// <summary>
    /// During createRandomItem, m_Number briefly holds a cumulative weight instead of a count.
    /// </summary>
    public int m_Number = 0;

    //掉落概率， 区分等级
    public float m_DropRate = 0.1f;

    public string Name = "none";        // 月饼的品种
    public string Perview = "none";         //显示用的图片路径
    public string PerfabPath = "none";     //生成道具时使用的预制 
    public string Description = "我什么都不是";

    /// <summary>
    /// For example MATERIAL_ORE_FE yields "MATERIAL_ORE_FE", the exact string
    /// ItemFactory.createItem expects.
    /// </summary>
    public static string getItemEnumString(ItemsType enumValue)
    {
        return enumValue.ToString();
    }
}
