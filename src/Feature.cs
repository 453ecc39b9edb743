/*
 * Base for slot-mounted items whose virtual hooks are empty here; setParent only records the
 * parent in m_Slot and update reports 1, so subclasses override what they need.
 */
using UnityEngine;
using LitJson;

public class Feature : Item
{
    // 顶层loader加载时使用的组件影子
    public GameObject m_Slot = null;
    /// <summary>
    /// Default prefab paths, which subclasses may replace.
    /// </summary>
    public string EmiterResource = "Perfabs/Feature/Small/LightMachineGun";
    public string EffectResource = "Perfabs/Bullet/LiveBullet";
    public string m_Influence;

    public virtual void fire()
    {

    }
    public virtual void open()
    {

    }

    public virtual void close()
    {

    }

    public virtual void setParent(GameObject parent)
    {
        m_Slot = parent;
    }

    public virtual int update()
    {
        return 1;
    }

    public virtual void load(FeatureSlot slot)
    {

    }

    public virtual void unload(FeatureSlot slot)
    {

    }
}
