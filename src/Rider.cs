/*
 * Gives the ship a timed boost skill: while it is active, the ship is driven forward every frame,
 * cannot move back, and has its rotation multiplier lowered.
 */
using UnityEngine;

public class Rider : Ship
{
    public float m_DurationTimeMax = 5;
    public ParticleSystem m_AddtionalFireTell;
    bool m_IsOpen = false;
    float m_VelocityIncrement = 4.3f;
    float m_RotationIncrement = -0.6f;

    float m_DurationTimeCount = 0;

    protected new void Update()
    {
        base.Update();
        if (!m_IsOpen) return;
        if (m_IsOpen)
        {
            moveForward();

            m_DurationTimeCount += Time.deltaTime;
            // Subtracting the same increments restores both multipliers; for example, the 4.3
            // added at launch is removed here after 5 seconds by default.
            if (m_DurationTimeCount > m_DurationTimeMax)
            {
                m_DurationTimeCount = 0.0f;
                m_IsOpen = false;
                VelocityMutiple -= m_VelocityIncrement;
                RotationMutiple -= m_RotationIncrement;
                m_AddtionalFireTell.Stop();
            }
        }
    }

    public override void moveBack()
    {
        if (m_IsOpen) return;
        base.moveBack();
    }

    public override bool LaunchSkill()
    {
        // Only a launch that the base class accepts changes the boost state.
        if (!base.LaunchSkill()) return false;
        m_IsOpen = true;
        VelocityMutiple += m_VelocityIncrement;
        RotationMutiple += m_RotationIncrement;
        m_AddtionalFireTell.Play();
        return true;
    }
}
