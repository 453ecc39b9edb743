using UnityEngine;

/// <summary>
/// Base of the weapon and feature slots: the slot size and the emitter object that the mounted
/// weapon or feature puts under the slot.
/// </summary>
public class Slot : MonoBehaviour
{
    public enum SlotSize
    {
        WEAPON_SIZE_SMALL,
        WEAPON_SIZE_MIDDLE,
        WEAPON_SIZE_BIG
    }

    //槽的大小，特征槽按它选择护盾
    public SlotSize Size = SlotSize.WEAPON_SIZE_SMALL;

    private GameObject m_EmiterObject;

    /// <summary>
    /// The emitter made from the mounted item's prefab, a child of this slot. Null while empty.
    /// </summary>
    public GameObject EmiterObject
    {
        get { return m_EmiterObject; }
        set { m_EmiterObject = value; }
    }

    protected virtual void Update()
    {
    }
}
