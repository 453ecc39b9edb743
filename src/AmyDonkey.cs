/*
 * Gives the ship a timed skill that swings two wings apart, grows an extra shield and lets two
 * extra weapon slots fire, then reverses it all. LaunchSkill switches the open state on, arms the
 * slots and refills the shield's fixed energy. Update counts the open time, turns the wings and
 * scales the shield from the wing angle. Once the wings are back at the closed angle, Update
 * disarms the slots and hides the shield. The three AI hooks fire the skill whenever it is ready.
 */
using UnityEngine;

public class AmyDonkey : Ship
{
    public WeaponSlot m_AdditionalWeaponSlotLeft;
    public WeaponSlot m_AdditionalWeaponSlotRight;
    public ShildFunction m_AdditionalShild;
    public GameObject WingLeft;
    public GameObject WingRight;

    public int m_FixShildEnargyMax = 1600;

    private bool m_IsOpen = false;
    private float MinAngle = -50f;
    private float MaxAngle = 50f;
    /// <summary>
    /// The wing angle runs from 50 (closed) down to -50 (fully open) at 20 degrees per second, so a
    /// full swing takes 5 seconds.
    /// </summary>
    private float m_WingAngle = 50f;

    public float m_DurationTimeMax = 12f;
    private float m_DurationTimeCount = 0f;
    // Use this for initialization
    protected void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();

        if (m_IsOpen == false && m_WingAngle == 0)
        {
            return;
        }

        if (m_IsOpen)
        {
            m_DurationTimeCount += Time.deltaTime;

            // After 12 seconds open the state flips to closing; the wings then swing back, and the
            // teardown below runs when they arrive.
            if (m_DurationTimeCount > m_DurationTimeMax)
            {
                m_DurationTimeCount = 0;

                m_IsOpen = false;
            }
        }

        // Rotation is applied from the previous frame's angle, before the angle is stepped, so the
        // visible wing lags one frame.
        WingLeft.transform.localRotation = Quaternion.AngleAxis(-m_WingAngle, new Vector3(0, 0, 1));
        WingRight.transform.localRotation = Quaternion.AngleAxis(m_WingAngle, new Vector3(0, 0, 1));

        if (m_IsOpen)
        {
            m_WingAngle = Mathf.Clamp(m_WingAngle - Time.deltaTime * 20f, MinAngle, MaxAngle);
        }
        else
        {
            m_WingAngle = Mathf.Clamp(m_WingAngle + Time.deltaTime * 20f, MinAngle, MaxAngle);
        }

        // Maps the angle to 0..1: at 50 the scale is (-50+50)/100 = 0, at 0 it is 0.5, and at -50
        // it is 1, so the shield reaches 4 by 4 by 1 when fully open.
        float scale = (-m_WingAngle + Mathf.Abs(MinAngle)) / (Mathf.Abs(MinAngle) + MaxAngle);

        m_AdditionalShild.transform.localScale = new Vector3(scale * 4f, scale * 4f, scale * 1f);

        // Exact equality works because Clamp returns MaxAngle itself once the sum overshoots it.
        if (m_WingAngle == MaxAngle)
        {
            if (m_AdditionalWeaponSlotLeft)
            {
                m_AdditionalWeaponSlotLeft.m_FireLicense = false;
            }
            if (m_AdditionalWeaponSlotRight)
            {
                m_AdditionalWeaponSlotRight.m_FireLicense = false;
            }

            m_AdditionalShild.gameObject.SetActive(false);
        }
    }

    public override bool LaunchSkill()
    {
        if (!base.LaunchSkill())
        {
            return false;
        }

        m_IsOpen = true;

        m_AdditionalWeaponSlotLeft.m_FireLicense = true;
        m_AdditionalWeaponSlotRight.m_FireLicense = true;

        m_AdditionalShild.gameObject.SetActive(true);
        // ShildFunction.Boom spends this fixed energy when it has no Shild linked, and hides the
        // shield when it reaches zero.
        m_AdditionalShild.m_FixedEnargy = m_FixShildEnargyMax;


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

    override public void OnRetreat()
    {
        if (SkillIsReady)
        {
            LaunchSkill();
        }
    }
}
