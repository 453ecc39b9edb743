/*
 * A character trait that adds 0.2 to the ship structure multiplier when applied through InitShip,
 * and reports CHARACTER_BRAVE as its kind.
 */
using UnityEngine;
using LitJson;
namespace Ether.DualityShip
{
    public class SD : Character
    {
        public SD()
            : base()
        {
            m_Kind = CharacterKind.CHARACTER_BRAVE;
            m_Name = "勇敢";
            m_Describe = "你是一个勇敢的家伙，冲在最前面，所以你的朋友总是在你的舰船上多加了20%的结构。";
        }


        public override CharacterKind InitShip(Ship ship)
        {
           ship.m_ShipStruct.m_StructMultiply += 0.2f;
            return m_Kind;
        }

    }
}
