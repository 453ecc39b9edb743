/*
 * A ship whose skill adds 60 percent of maximum electric to current electric after a successful
 * base launch. For example, a maximum of 100 adds 60. It then plays an effect.
 */
using UnityEngine;

/// <summary>
/// 菜鸟 可以用来练手临时冲一波高速，但是效果转瞬即逝。
/// </summary>
public class VegetableBird : Ship {
    
    public ParticleSystem m_SkillEffct;
    public override bool LaunchSkill()
    {
        if (!base.LaunchSkill())
        {
            return false;
        }
        m_ShipStruct.Electric += m_ShipStruct.m_ElectricMax * 0.6f;
        m_SkillEffct.Play();
        
        return true;
    }

}
