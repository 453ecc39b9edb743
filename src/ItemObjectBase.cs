/*
 * Non-generic base so the factory can hold entries of any item class.
 */
using UnityEngine;

// 一些物品的基本信息
public class ItemObjectBase
{
    public Item m_Item;
    public string m_Name;
    public virtual Item createItem() { return null; }
}
