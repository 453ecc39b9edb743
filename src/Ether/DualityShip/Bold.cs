/*
 * A character trait that, when applied through InitShip, adds 0.2 to the ship's velocity
 * multiplier and reports CHARACTER_BOLD as its kind.
 */
using UnityEngine;
using LitJson;
namespace Ether.DualityShip
{
    public class Bold:Character
    {
        public Bold()
            :base()
        {
            m_Kind = CharacterKind.CHARACTER_BOLD;
            m_Name = "胆大";
            m_Describe = "你是一个大胆的家伙，所以你前进的速度增加20%";
        }


        public override CharacterKind InitShip(Ship ship)
        {
            ship.VelocityMutiple += 0.2f;
            return m_Kind;
        }

    }
    
}
