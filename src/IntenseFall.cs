/*
 * Gives the ship a 3.5-second rage skill that adds 1 to ShotVelocityMutiple and loops its rage
 * particles and sound. When the skill ends, the bonus is removed and firing is blocked for 2
 * seconds. Update sets m_FireLicense from the cooling timer every frame, before the early return,
 * so the cooldown runs even while the skill is off.
 */
using UnityEngine;

public class IntenseFall : Ship
{
    public ParticleSystem m_Rage;
    public AudioSource m_RageAudio;

    private bool m_IsOpen = false;
    private float m_DurationTimeMax = 3.5f;
    private float m_DurationTimeCount = 0f;
    /// <summary>
    /// Starts equal to the maximum, so the ship may fire right away.
    /// </summary>
    private float m_CoolingTimeCount = 2f;
    private float m_CoolingTimeMax = 2f;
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

        if (m_CoolingTimeCount < m_CoolingTimeMax)
        {
            m_FireLicense = false;
        }
        else
        {
            m_FireLicense = true;
        }

        m_CoolingTimeCount += Time.deltaTime;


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

                ShotVelocityMutiple -= 1f;
                // Zeroing the cooling count starts the 2-second ban on firing after the skill.
                m_CoolingTimeCount = 0;
            }
        }

        m_SpurtTimeCount += Time.deltaTime;
    }

    public override bool LaunchSkill()
    {
        if (!base.LaunchSkill())
        {
            return false;
        }

        ShotVelocityMutiple += 1f;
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

    override public void OnFight()
    {
        if (SkillIsReady)
        {
            LaunchSkill();
        }
    }

    /// <summary>
    /// Left empty, so a retreating ship does not use the skill.
    /// </summary>
    override public void OnRetreat()
    {
    }
}
