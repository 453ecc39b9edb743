/*
 * Gives the ship a 6.5-second rage skill. LaunchSkill raises shot velocity to 1.65, loops and
 * plays the rage particles and sound, and opens a short dash window. While the skill is open,
 * Update pushes VelocityMutiple to 30 for the first 0.06 seconds and then holds it at 1. When time
 * runs out, Update stops the particle loop and resets both multipliers to 1.
 */
using UnityEngine;

public class Byte : Ship
{
    public ParticleSystem m_Rage;
    public AudioSource m_RageAudio;

    private bool m_IsOpen = false;
    private float m_DurationTimeMax = 6.5f;
    private float m_DurationTimeCount = 0f;
    private float m_SpurtTimeCount = 0f;
    private float m_SpurtTimeMax = 0.06f;
    // Use this for initialization
    protected void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();

        if (m_IsOpen == false)
        {
            return;
        }

        if (m_IsOpen)
        {
            m_DurationTimeCount += Time.deltaTime;

            if (m_DurationTimeCount > m_DurationTimeMax)
            {
                m_DurationTimeCount = 0;
                m_IsOpen = false;

                var main = m_Rage.main;
                main.loop = false;

                VelocityMutiple = 1f;
                ShotVelocityMutiple = 1f;
            }
        }

        // The spurt count is reset only in LaunchSkill, so the 30x burst happens once per launch
        // and lasts about 0.06 s.
        if (m_SpurtTimeCount < m_SpurtTimeMax)
        {
            VelocityMutiple = 30f;
        }
        else
        {
            VelocityMutiple = 1f;
        }

        m_SpurtTimeCount += Time.deltaTime;
    }

    public override bool LaunchSkill()
    {
        if (!base.LaunchSkill())
        {
            return false;
        }

        ShotVelocityMutiple = 1.65f;
        var main = m_Rage.main;
        main.loop = true;

        m_Rage.Play();
        m_IsOpen = true;

        m_SpurtTimeCount = 0;

        m_RageAudio.Play();

        return true;
    }

    override public void OnChase()
    {
        if (SkillIsReady)
        {
            LaunchSkill();
        }
    }

    /// <summary>
    /// Left empty, so the skill is used only while chasing or retreating.
    /// </summary>
    override public void OnFight()
    {
    }

    override public void OnRetreat()
    {
        if (SkillIsReady)
        {
            LaunchSkill();
        }
    }
}
