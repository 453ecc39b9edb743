/*
 * Mineable body built on Ship whose mass, purity and ore amounts drive its size, structure points,
 * price and yield. Awake rolls purity and a mass within the level's range, then scales body and
 * structure from that mass; load restores saved values and redoes the scaling, and save writes
 * them back. InitContent fills ore amounts from a mine field once, StoneCutting turns them into
 * player items, and destroying a spent level-2 stone spawns ore fragments.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class Stone : Ship
{
    /// <summary>
    /// Chooses the mass range in InitMassRange; Awake reads it, so it must hold its value when the
    /// object is created.
    /// </summary>
    public Stone.StoneLevel m_StoneLevel;

    // 材质类型
    public string m_Kind = "NONE";

    // 纯度
    public float m_Purity = 1.0f;

    /// <summary>
    /// Defaults 1 to 2 are the range LEVLE_1 keeps, since InitMassRange has no case for it.
    /// </summary>
    private float m_MinMass = 1;
    private float m_MaxMass = 2;
    private float m_Mass = 1;

    /// <summary>
    /// 矿石产出概率
    /// </summary>
    public Dictionary<Item.ItemsType, float> OreContentList = new Dictionary<Item.ItemsType, float>();

    /// <summary>
    /// Set only by load; Awake skips its random roll when it is already true.
    /// </summary>
    private bool IsLoaded;
    protected override void Awake()
    {
        base.Awake();
        if (IsLoaded == false)
        {
            m_Purity = RandomFromDistribution.RandomRangeSlope(1, 100, 10, RandomFromDistribution.Direction_e.Left);

            InitMassRange();
            m_Mass = RandomFromDistribution.RandomRangeNormalDistribution(m_MinMass, m_MaxMass, RandomFromDistribution.ConfidenceLevel_e._999);
            if (GetComponent<Rigidbody2D>())
            {
                GetComponent<Rigidbody2D>().mass = m_Mass;
            }
            InitScale();
        }

        // Applied whether or not the stone was loaded; the int overload gives whole degrees 0 to
        // 359.
        transform.rotation = Quaternion.AngleAxis(Random.Range(0, 360), new Vector3(0, 0, 1));
    }
    // Use this for initialization
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public override JsonData save()
    {
        JsonData rootJson = base.save();
        rootJson["Mass"] = m_Mass;
        rootJson["Purity"] = m_Purity;

        JsonData ores = new JsonData();
        ores.SetJsonType(JsonType.Object);
        rootJson["ContentScale"] = ores;

        foreach (KeyValuePair<Item.ItemsType, float> pair in OreContentList)
        {
            ores[pair.Key.ToString()] = pair.Value;
        }

        return rootJson;
    }

    public override bool load(JsonData rootJson)
    {
        if (!base.load(rootJson))
        {
            // A failed base load returns before any stone state changes; missing keys below leave
            // the values Awake rolled.
            return false;
        }


        IDictionary<string, JsonData> rootDict = rootJson.ValueAsObject();
        if (rootDict.ContainsKey("Mass"))
        {
            m_Mass = (float)rootDict["Mass"].ValueAsDouble();
        }
        if (rootDict.ContainsKey("Purity"))
        {
            m_Purity = (float)rootDict["Purity"].ValueAsDouble();
        }
        if (rootDict.ContainsKey("ContentScale"))
        {
            IDictionary<string, JsonData> oreDict = rootDict["ContentScale"].ValueAsObject();
            foreach (System.Collections.Generic.KeyValuePair<string, JsonData> pair in oreDict)
            {
                // Each key must name a registered kind, since GetItemType throws on unknown names,
                // and Add throws if that kind is already listed.
                OreContentList.Add(ItemFactory.Instance.GetItemType(pair.Key), (float)pair.Value.ValueAsDouble());
            }
        }

        if (GetComponent<Rigidbody2D>())
        {
            GetComponent<Rigidbody2D>().mass = m_Mass;
        }
        // Awake already scaled the structure by the rolled mass; that scale is undone first. The
        // range must match the level before InitScale, since scale is relative to it.
        m_ShipStruct.StructurePointMax /= transform.localScale.x;
        InitMassRange();
        InitScale();

        // Example: purity 50 and mass 30 give a price of 1500, truncated to int.
        m_ShipStruct.m_Price = (int)(m_Purity * m_Mass);
        IsLoaded = true;
        return true;
    }

    // 动态变化的内容物
    public void InitContent(MineFiled filed)
    {
        if (null == filed)
        {
            return;
        }

        // Contents already restored by load or set earlier are never rerolled.
        if (0 != OreContentList.Count)
        {
            return;
        }

        foreach (System.Collections.Generic.KeyValuePair<Item.ItemsType, float> pair in filed.ProductionList)
        {
            if (!OreContentList.ContainsKey(pair.Key))
            {
                // Each kind's amount is drawn between 0 and the field's value for it; amounts stay
                // raw, and only shares are taken when cutting.
                OreContentList.Add(pair.Key, RandomFromDistribution.RandomRangeNormalDistribution(0, pair.Value, RandomFromDistribution.ConfidenceLevel_e._999));
            }
        }
    }

    /// <summary>
    /// 小行星被开采时调用
    /// </summary>
    public void StoneCutting()
    {
        Player.Instance.RemoveShip(this);

        float value = 0;
        foreach (KeyValuePair<Item.ItemsType, float> pair in OreContentList)
        {
            value += pair.Value;
        }
        foreach (KeyValuePair<Item.ItemsType, float> pair in OreContentList)
        {
            // Example: mass 30, purity 50 and a half share give 0.5*30*0.7*2.5 = 26.25, so 26
            // items.
            int number = CalcNumber(pair.Value / value);
            if (number >= 1)
            {
                Player.Instance.addItem(pair.Key, number);

                Item item = ItemFactory.Instance.createItem(pair.Key.ToString());
                MessageShow.Instance.Messaage("切出\"" + item.Name + "x" + number + "\"", new Vector4(1.0f, 1.0f, 1.0f, 1.0f), true);
            }
        }

        // Destruction runs OnDestroy, so a level-2 stone also tries StoneExplosion, which spawns
        // nothing while structure points remain.
        Object.Destroy(gameObject);
    }

    /// <summary>
    /// 根据占比和纯度计算切割量
    /// </summary>
    /// <param name="scale"></param>
    private int CalcNumber(float scale)
    {
        // Truncates toward zero, so small shares or low purity can give 0, which callers skip.
        return (int)(scale * this.m_Mass * 0.7 * (this.m_Purity * 0.05f));
    }

    /// <summary>
    /// 小行星破碎
    /// </summary>
    public void StoneExplosion()
    {
        if (null == gameObject || null == this)
        {
            return;
        }
        if (this.m_ShipStruct.StructurePoint > 0)
        {
            return;
        }

        float value = 0;
        foreach (KeyValuePair<Item.ItemsType, float> pair in OreContentList)
        {
            value += pair.Value;
        }

        foreach (KeyValuePair<Item.ItemsType, float> pair in OreContentList)
        {
            // Half of the cutting yield after truncation: 26 becomes 13.
            int number = CalcNumber(pair.Value / value) / 2;
            if (number >= 1)
            {
                Item item = ItemFactory.Instance.createItem(pair.Key.ToString());
                item.m_Number = number;

                // Items keeping the default path "none", such as engines, load nothing and spawn
                // no fragments.
                GameObject perfab = Resources.Load<GameObject>(item.PerfabPath);
                if (perfab)
                {
                    for (int i = 0; i < number; ++i)
                    {
                        GameObject stoneobj = Object.Instantiate(perfab);
                        Stone stone = stoneobj.GetComponent<Stone>();
                        if (stone)
                        {
                            // Both components lie in 0..1, so fragments land one unit from the
                            // centre toward the upper right.
                            Vector3 direction = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), 0);
                            direction = direction.normalized;
                            stone.transform.position = this.transform.position + direction;
                        }
                    }
                }
            }
        }
    }

    private void InitScale()
    {
        // Maps mass linearly from the level range onto scale 0.5..2; for LEVLE_2, mass 30 gives
        // (30-15)/30*1.5+0.5 = 1.25.
        float newScale = (m_Mass - m_MinMass) / (m_MaxMass - m_MinMass) * (2.0f - 0.5f) + 0.5f;
        if (newScale < 0.5 || newScale > 2)
        {
            return;
        }
        transform.localScale = new Vector3(newScale, newScale, 1.0f);
        // Multiplies the current maximum, so a second call compounds; load divides by the old
        // scale first.
        m_ShipStruct.StructurePointMax *= newScale;
        m_ShipStruct.StructurePoint = m_ShipStruct.StructurePointMax;
    }

    private void InitMassRange()
    {
        switch (m_StoneLevel)
        {
            case StoneLevel.LEVLE_2:
                m_MinMass = 15;
                m_MaxMass = 45;
                break;
            case StoneLevel.LEVLE_3:
                m_MinMass = 55;
                m_MaxMass = 140;
                break;
            case StoneLevel.LEVLE_4:
                m_MinMass = 200;
                m_MaxMass = 600;
                break;
        }
    }

    protected override void OnDestroy()
    {
        // Only level-2 stones break into fragments when destroyed.
        if (m_StoneLevel == StoneLevel.LEVLE_2)
        {
            StoneExplosion();
        }

        base.OnDestroy();
    }

    public enum StoneLevel
    {
        LEVLE_1,
        LEVLE_2,
        LEVLE_3,
        LEVLE_4
    }
}
