/*
 * Keeps one entry per registered item class and builds fresh items from them. Init registers each
 * class through ItemObject<T>, which keys a prototype by its ItemsType identifier, then sorts
 * weapon prototypes into small, middle and big name lists. createItem finds an entry by that key,
 * createRandomItem draws one weighted by drop rate, and createRandomWeaponByLevel draws from a
 * filtered size list. Init must run on the shared Instance before any lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 一些物品的基本信息的工厂
/// </summary>
class ItemFactory
{
    // 储存所有对象的列表
    private List<ItemObjectBase> m_ItemObjs = new List<ItemObjectBase>();

    // 武器分类统计
    private List<string> m_WeaponSmall = new List<string>();
    private List<string> m_WeaponMiddle = new List<string>();
    private List<string> m_WeaponBig = new List<string>();
    private List<string> m_WeaponUAV = new List<string>();

    /// <summary>
    /// Private, so the static Instance is the only factory.
    /// </summary>
    private ItemFactory()
    {
    }


    /// <summary>
    /// Registration order fixes which entry createItem finds first, the order of weight ranges in
    /// createRandomItem and the order inside the size lists; calling Init again without Clear
    /// registers every class twice.
    /// </summary>
    public void Init()
    {
        /// WEAPON_SMALL
        /// 小型-近程
        register<AutoGunnery>();
        register<LightMachineGun>();
        register<Tongue_38>();
        register<Railgun_S40>();
        register<ChargeQuickFirer>();
        register<WeatherMonkey>();
        /// 小型-中程
        register<ShortSpear>();
        register<LongSpear>();
        register<SunsetGlow>();
        register<Wasp_S1>();
        register<MissileStandard01>();
        register<Viper_S>();
        register<Cupid>();
        /// 中型-近程
        register<ThreeLightMachineGun>();
        /// 中型-远程
        register<MachineGunnery_27>();
        register<Tripper>();
        register<Honeycomb_30>();
        register<MissileStandardJ4>();
        /// 大型-远程
        register<Gustaf_800>();
        register<HugeSpear>();

        register<Death>();
        /// 大型-超远程
        register<MissileStandard_10>();

        /// UAV
        register<Saber>();
        register<Jeremy>();

        // 材料
        register<FeOre>();
        register<AgOre>();
        register<AuOre>();
        register<PdOre>();
        register<RedGem>();

        // 接收站
        register<OldMetal>();

        register<EngineA>();
        register<EngineB>();
        register<EngineC>();
        register<EngineD>();

        // Must follow every register call, since it scans the entries once.
        initWeaponTypeList();
    }

    /// <summary>
    /// 获取武器列表并分类
    /// </summary>
    private void initWeaponTypeList()
    {
        for (int i = 0; i < m_ItemObjs.Count; ++i)
        {
            // Strict comparisons exclude the WEAPON_BEGIN and WEAPON_END markers themselves.
            if ((m_ItemObjs[i].m_Item.m_Type > Item.ItemsType.WEAPON_BEGIN)
                && (m_ItemObjs[i].m_Item.m_Type < Item.ItemsType.WEAPON_END))
            {
                // Assumes each item typed in the weapon range is a Weapon, else the cast gives
                // null and this throws; other levels join no list.
                switch ((m_ItemObjs[i].m_Item as Weapon).m_Level)
                {
                    case Weapon.Level.LEVEL_SMALL:
                        m_WeaponSmall.Add(m_ItemObjs[i].m_Name);
                        break;
                    case Weapon.Level.LEVEL_MIDDLE:
                        m_WeaponMiddle.Add(m_ItemObjs[i].m_Name);
                        break;
                    case Weapon.Level.LEVEL_BIG:
                        m_WeaponBig.Add(m_ItemObjs[i].m_Name);
                        break;
                }
            }
            else
            {
                continue;
            }
        }
    }

    // 注册一类物品
    public void register<T>() where T : new()
    {
        // Building the entry constructs one T at once as the prototype, so T's constructor runs
        // during registration.
        m_ItemObjs.Add(new ItemObject<T>());
    }

    // 创建某一类物品
    public Item createItem(string itemName)
    {
        for (int i = 0; i < m_ItemObjs.Count; ++i)
        {
            if (m_ItemObjs[i].m_Name == itemName)
            {
                // A new instance per call, so callers may change it without touching the
                // prototype; unknown names fall through to null.
                return m_ItemObjs[i].createItem();
            }
        }

        return null;
    }

    // 生成随机物品
    public Item createRandomItem()
    {
        // Example with rates 0.1, 0.02 and 0.01: weights 100, 20 and 10 give cumulative bounds
        // 100, 120 and 130 in m_Number; a draw of 110 stops at bound 120, returning the second
        // item with its count reset to 1.
        int max = 0;
        List<Item> probs = new List<Item>();
        for (int i = 0; i < m_ItemObjs.Count; i++)
        {
            Item prob = m_ItemObjs[i].createItem();
            //计算物品产生概率
            max += (int)(prob.m_DropRate * 1000);
            prob.m_Number = max;

            probs.Add(prob);
        }

        // The int overload excludes max, so the last bound always matches; with no entries or all
        // weights 0, max is 0 and null comes back.
        int randomValue = UnityEngine.Random.Range(0, max);
        for (int i = 0; i < probs.Count; i++)
        {
            if (probs[i].m_Number > randomValue)
            {
                probs[i].m_Number = 1;
                return probs[i];
            }
        }

        return null;
    }



    // 建立物品名字和枚举ID的映射关系
    public Item.ItemsType GetItemType(string itemName)
    {
        // Throws rather than returning NONE for an unregistered name, because createItem gives
        // null.
        return createItem(itemName).m_Type;
    }

    // 武器
    public bool IsWeapon(Item.ItemsType type)
    {
        bool ret = false;
        if ((type > Item.ItemsType.WEAPON_BEGIN)
            && (type < Item.ItemsType.WEAPON_END))
        {
            ret = true;
        }
        else
        {
            ret = false;
        }
        return ret;
    }

    // 材料
    public bool IsMaterial(Item.ItemsType type)
    {
        bool ret = false;
        if ((type > Item.ItemsType.MATERIAL_BEGIN)
            && (type < Item.ItemsType.MATERIAL_END))
        {
            ret = true;
        }
        else
        {
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// 根据等级创建武器
    /// </summary>
    /// <param name="level"></param>
    public Weapon createRandomWeaponByLevel(Weapon.Level level, Weapon.Speciality speciality, string influence, bool hasAirplant = false)
    {
        List<string> list = new List<string>();
        List<Weapon> finalList = new List<Weapon>();
        switch (level)
        {
            case Weapon.Level.LEVEL_SMALL:
                list = m_WeaponSmall;
                break;
            case Weapon.Level.LEVEL_MIDDLE:
                list = m_WeaponMiddle;
                break;
            case Weapon.Level.LEVEL_BIG:
                list = m_WeaponBig;
                break;
        }

        foreach (string weaponID in list)
        {
            Weapon weapon = null;
            // With hasAirplant only UAV kinds are kept; without it UAV kinds are skipped and a
            // second instance is built as a plain Weapon.
            if (hasAirplant)
            {
                //先查询是不是UAV
                weapon = createItem(weaponID) as UAV;
                if (weapon == null)
                {
                    continue;
                }
            }
            else
            {
                //先查询是不是UAV
                weapon = createItem(weaponID) as UAV;
                if (weapon != null)
                {
                    continue;
                }
                weapon = createItem(weaponID) as Weapon;
            }

            if (weapon != null)
            {
                // INFLUENCE_OTHER weapons pass for any requested influence; others need an exact
                // string match, and speciality must match too.
                if (weapon.ResearchInfluence == InfluenceMG.INFLUENCE_OTHER
                || weapon.ResearchInfluence == influence)
                {
                    if (speciality == weapon.m_Speciality)
                    {
                        finalList.Add(weapon);
                    }
                }
                else
                {
                    continue;
                }
            }
        }

        if (finalList.Count > 0)
        {
            // Uniform pick among survivors; a level outside the three cases leaves the list empty
            // and returns null.
            return finalList[UnityEngine.Random.Range(0, finalList.Count)];
        }

        return null;
    }

    public void Clear()
    {
        m_ItemObjs.Clear();
        m_WeaponSmall.Clear();
        m_WeaponMiddle.Clear();
        m_WeaponBig.Clear();
    }

    /// <summary>
    /// Created eagerly, but empty until Init is called on it.
    /// </summary>
    static public ItemFactory Instance = new ItemFactory();
}
