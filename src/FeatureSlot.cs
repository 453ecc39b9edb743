/*
 * A weapon slot that owns one feature, chosen in Start from the slot's size. It spawns that
 * feature's emitter prefab under the slot, passes each frame's update to the feature, and forwards
 * fire calls to it.
 */
using UnityEngine;

/// <summary>
/// 特征武器槽
/// </summary>
public class FeatureSlot : Slot {

    private Feature m_Feature;
    public Feature Feature {
        get {return m_Feature;}
    }

    void Start() {
        // Small slots get Shild, while middle and big slots both get ShildMiddle. Any other size
        // leaves m_Feature null.
        switch (Size) {
            case SlotSize.WEAPON_SIZE_SMALL:
                m_Feature = new Shild();
                break;
            case SlotSize.WEAPON_SIZE_MIDDLE:
                m_Feature = new ShildMiddle();
                break;
            case SlotSize.WEAPON_SIZE_BIG:
                m_Feature = new ShildMiddle();
                break;
            default:
                break;
        }
        
        switchFeature(m_Feature);
        m_Feature.setParent(gameObject);
    }

    protected override void Update() {
        base.Update();
        m_Feature.update();
    }

    /// <summary>
    /// 开火
    /// </summary>
    public void fire() {
        if (null == m_Feature) return;

        m_Feature.fire();
    }

    private void switchFeature(Feature feature) {
        if (m_Feature != null) {
            m_Feature.unload(this);
        }
        m_Feature = feature;
        
        // The emitter prefab is loaded from Resources by the path the feature supplies. Passing
        // false to SetParent keeps the prefab's own local offsets under the slot.
        EmiterObject = GameObject.Instantiate(Resources.Load<GameObject>(m_Feature.EmiterResource));
        EmiterObject.transform.SetParent(transform, false);
        m_Feature.load(this);

        //如果是主武器，继承船的影响力。

        Ship ship = transform.parent.GetComponent<Ship>();
        // Only when the slot's parent carries a Ship does the feature copy that ship's influence.
        // transform.parent must exist for this lookup.
        if (ship)
        {
            m_Feature.m_Influence = ship.m_ShipStruct.m_Influence;
        }
    }
}
