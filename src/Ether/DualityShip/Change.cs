/*
 * A character trait that adds 0.2 to the ship's weapon angle multiplier when applied through
 * InitShip, then reports CHARACTER_CHANGED as its kind.
 */
using UnityEngine;
using LitJson;
namespace Ether.DualityShip
{
    public class Change : Character
    {
        public Change()
            : base()
        {
            m_Kind = CharacterKind.CHARACTER_CHANGED;
            m_Name = "善变";
            m_Describe = "你是一个善变的人，你的武器同样比别人善变大概20%左右";
        }


        public override CharacterKind InitShip(Ship ship)
        {
            ship.m_WeaponAngleMultiply += 0.2f;
            return m_Kind;
        }

    }
}
