/*
 * Item priced 4 whose type stays at the default NONE.
 */
using UnityEngine;

class IronPlate : Item
{
    public IronPlate()
        : base()
    {
        Name = "IronPlate";
        m_Price = 4;
    }
}
