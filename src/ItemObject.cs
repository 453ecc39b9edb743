/*
 * Registry entry for one item class: keeps a prototype T keyed by its ItemsType identifier and
 * builds a new T on each createItem.
 */
using UnityEngine;
using System;

//和具体类型相关的物品的基本信息
public class ItemObject<T> : ItemObjectBase where T : new()
{
    public ItemObject() : base()
    {
        m_Item = Activator.CreateInstance<T>() as Item;
        m_Name = Item.getItemEnumString(m_Item.m_Type);

    }
    public override Item createItem()
    {
        return Activator.CreateInstance<T>() as Item;
    }
}
