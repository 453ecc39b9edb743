/*
 * Shild variant with energy maximum 999 and scale 5.5.
 */
using UnityEngine;

public class ShildMiddle : Shild
{
    public ShildMiddle()
    {
        m_EnergyMax = 999;
        m_Scale = 5.5f;
    }
}
