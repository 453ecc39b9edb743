/*
 * A character trait that shifts eight ship multipliers by 0.05 each when applied through InitShip,
 * then reports CHARACTER_CALM as its kind.
 */
using UnityEngine;
using LitJson;
namespace Ether.DualityShip
{
    public class Calm : Character
    {
        public Calm()
            : base()
        {
            m_Kind = CharacterKind.CHARACTER_CALM;
            m_Name = "冷静";
            m_Describe = "你是一个冷静的人，你总是能理性的思考，这份冷静让你感觉你总是比别人强5%";
        }


        public override CharacterKind InitShip(Ship ship)
        {
            // Shot velocity and skill cooling time are lowered by 0.05; the other six multipliers
            // are raised by the same amount.
            ship.ShotVelocityMultiply -= 0.05f;
            ship.VelocityMutiple  += 0.05f;
            ship.m_ShipStruct.m_StructMultiply += 0.05f;
            ship.DamageMultiply += 0.05f;
            ship.ShotRangeMultiply += 0.05f;
            ship.m_SkillCoolingTimeMaxMultiply -= 0.05f;
            ship.BackMoveMutiple += 0.05f;
            ship.m_WeaponAngleMultiply += 0.05f;
            return m_Kind;
        }

    }
}
