/*
 * Gives the ship a 12-second boost skill. LaunchSkill adds 1.3 to VelocityMutiple, shows four
 * extra engines and arms two extra weapon slots. Update counts the open time and swings the wings
 * from 0 to 90 degrees while open and back while closed. When time runs out, Update takes the 1.3
 * back off. Once the wings reach 0 again, the engines are hidden and the slots disarmed, and the
 * ship fires the skill when ready during chase or retreat but never in fights.
 */
using UnityEngine;

public class First : Ship
{
    public GameObject m_AdditionalWeaponSlotLeft;
    public GameObject m_AdditionalWeaponSlotRight;
    public GameObject AdditionalEngine1;
    public GameObject AdditionalEngine2;
    public GameObject AdditionalEngine3;
    public GameObject AdditionalEngine4;
    public GameObject WingLeft;
    public GameObject WingRight;

    private bool m_IsOpen = false;
    public float m_DurationTimeMax = 12f;
    private float m_DurationTimeCount = 0f;

    private float m_WingAngle = 0f;
    private float m_VelocityIncrement = 1.3f;
    // Use this for initialization
    protected void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();

        // When the skill is closed and the wings are flat there is nothing to animate, so the rest
        // of Update is skipped.
        if (m_IsOpen == false && m_WingAngle == 0f)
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
                // Removes the same increment LaunchSkill added, so the speed returns to its value
                // from before the skill.
                VelocityMutiple = VelocityMutiple - m_VelocityIncrement;
            }
        }

        // Applies the previous frame's angle before stepping it, so the visible rotation lags one
        // frame.
        WingLeft.transform.localRotation = Quaternion.AngleAxis(-m_WingAngle, new Vector3(0, 0, 1));
        WingRight.transform.localRotation = Quaternion.AngleAxis(m_WingAngle, new Vector3(0, 0, 1));

        if (m_IsOpen)
        {
            // At 90 degrees per second the wings fully open or close in one second.
            m_WingAngle = Mathf.Clamp(m_WingAngle + Time.deltaTime * 90f, 0f, 90f);
        }
        else
        {
            m_WingAngle = Mathf.Clamp(m_WingAngle - Time.deltaTime * 90f, 0f, 90f);
        }

        // The exact comparison holds because Clamp returns 0 itself once the angle goes below it,
        // so the engines stay visible until the wings are flat.
        if (m_WingAngle == 0f)
        {
            AdditionalEngine1.SetActive(false);
            AdditionalEngine2.SetActive(false);
            AdditionalEngine3.SetActive(false);
            AdditionalEngine4.SetActive(false);

            m_AdditionalWeaponSlotLeft.GetComponent<WeaponSlot>().m_FireLicense = false;
            m_AdditionalWeaponSlotRight.GetComponent<WeaponSlot>().m_FireLicense = false;
        }
    }

    public override bool LaunchSkill()
    {
        if (!base.LaunchSkill())
        {
            return false;
        }

        m_IsOpen = true;

        VelocityMutiple = VelocityMutiple + m_VelocityIncrement;

        AdditionalEngine1.SetActive(true);
        AdditionalEngine2.SetActive(true);
        AdditionalEngine3.SetActive(true);
        AdditionalEngine4.SetActive(true);

        m_AdditionalWeaponSlotLeft.GetComponent<WeaponSlot>().m_FireLicense = true;
        m_AdditionalWeaponSlotRight.GetComponent<WeaponSlot>().m_FireLicense = true;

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
    }

    override public void OnRetreat()
    {
        if (SkillIsReady)
        {
            LaunchSkill();
        }
    }
}
