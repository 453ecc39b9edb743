/*
 * Toggles a part that slides out of the ship. Each successful LaunchSkill flips the open state:
 * opening arms the part's weapon slot and cuts the side-move and rotation multipliers by 0.8 and
 * 0.85, and closing restores them. Update slides the part's local y between 0 and 0.6 at 0.6 per
 * second, and disarms the slot once the part is fully back at 0.
 */
using UnityEngine;

public class Cat : Ship
{
    public GameObject m_BigBaby;

    private bool m_IsOpen = false;
    private float m_VelocityIncrement = -0.8f;
    private float m_RotationIncrement = -0.85f;
    private float m_BigBabyCurPos = 0f;
    // Use this for initialization
    protected void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();

        Vector3 pos = m_BigBaby.transform.localPosition;
        // Position is written from the previous frame's value before it is stepped, so the motion
        // lags one frame.
        pos.y = m_BigBabyCurPos;
        m_BigBaby.transform.localPosition = pos;

        if (m_IsOpen)
        {
            m_BigBabyCurPos = Mathf.Clamp(m_BigBabyCurPos + Time.deltaTime * 0.6f, 0, 0.6f);
        }
        else
        {
            m_BigBabyCurPos = Mathf.Clamp(m_BigBabyCurPos - Time.deltaTime * 0.6f, 0, 0.6f);
        }

        // Clamp holds the value at 0, so while closed this runs every frame and keeps the slot
        // disarmed.
        if (m_BigBabyCurPos <= 0)
        {
            m_BigBaby.GetComponent<WeaponSlot>().m_FireLicense = false;
        }
    }

    public override bool LaunchSkill()
    {
        if (!base.LaunchSkill())
        {
            return false;
        }

        m_IsOpen = !m_IsOpen;

        if (m_IsOpen)
        {
            m_BigBaby.GetComponent<WeaponSlot>().m_FireLicense = true;
            SideMoveMutiple += m_VelocityIncrement;
            RotationMutiple += m_RotationIncrement;
        }
        else
        {
            // Subtracting the same increments undoes the opening change, so the multipliers return
            // to their earlier values.
            SideMoveMutiple -= m_VelocityIncrement;
            RotationMutiple -= m_RotationIncrement;
        }

        return true;
    }

    override public void OnChase()
    {
        if (!m_IsOpen && SkillIsReady)
        {
            LaunchSkill();
        }
    }

    override public void OnFight()
    {
        if (!m_IsOpen && SkillIsReady)
        {
            LaunchSkill();
        }
    }

    override public void OnRetreat()
    {
        // Retreating closes the part, while chasing and fighting open it.
        if (m_IsOpen && SkillIsReady)
        {
            LaunchSkill();
        }
    }
}
