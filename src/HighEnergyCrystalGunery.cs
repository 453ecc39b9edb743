/*
 * Turns the fire button into a charged shot. fireByWeaponGourp creates a charging bullet through
 * LaunchSkill when none exists, then calls PressSkill, which moves ship Electric into the bullet's
 * energy and refills a 0.5-second hold timer. Update lets that timer run down on frames without a
 * press. When the timer reaches zero with stored energy, Update releases the bullet along the
 * ship's up direction and pushes the ship the other way. OnCurrentBulletBoom clears the bullet and
 * stored charge if the bullet explodes while still held.
 */
using UnityEngine;
using Ether.DualityShip;

public class HighEnergyCrystalGunery : Ship
{
    public HighEnergyCrystalBullet m_HighEnergyCrystalBullet;
    public HighEnergyCrystalBullet m_CurrentBullet;
    public GameObject m_ChargePoint;

    public AudioSource m_StartChargeAudio;
    public AudioSource m_EndChargeAudio;
    public AudioSource m_ChargeAudio;

    private float m_ChargeEnergy = 0f;
    private float m_ChargeTimeCount = 0f;
    private bool m_ChargeFlag = false;
    /// <summary>
    /// Marks the first PressSkill after a new bullet, which takes a flat 300 Electric instead of a
    /// per-frame amount.
    /// </summary>
    private bool FirstActive = false;
    protected void Start()
    {
        base.Start();
    }

    protected void Update()
    {
        base.Update();

        // PressSkill sets the flag and it is cleared just after this check, so a press keeps the
        // timer full only for its own frame; the shot goes off about 0.5 s after the last press.
        if (!m_ChargeFlag)
        {
            m_ChargeTimeCount = Mathf.Clamp(m_ChargeTimeCount - Time.deltaTime, 0f, 0.5f);
        }

        m_ChargeFlag = false;

        if (m_ChargeTimeCount == 0 && m_ChargeEnergy > 0)
        {
            m_ChargeEnergy = 0;
            m_ChargeTimeCount = 0;

            if (m_CurrentBullet)
            {
                m_CurrentBullet.FlyDirection = transform.up;
                m_CurrentBullet.FlyVelocity = 10f;
                m_CurrentBullet.WeaponClassName = "none";
                m_CurrentBullet.WeaponType = Weapon.DamageType.TYPE_ENERGY;
                m_CurrentBullet.Ship = gameObject;
                m_CurrentBullet.m_Influence = m_ShipStruct.Influence;
                m_CurrentBullet.m_IsEmit = true;
                m_CurrentBullet.OnBoomCallback = null;
                // Recoil grows with charge: a bullet holding 700 energy pushes the ship back with
                // force 140.
                AddForce(-transform.up, m_CurrentBullet.Energy / 5f);
                // Clearing the reference frees the bullet from the charge point and lets the next
                // fire call create a new one.
                m_CurrentBullet = null;

                if (m_EndChargeAudio)
                {
                    m_EndChargeAudio.Play();
                }
                if (m_ChargeAudio)
                {
                    m_ChargeAudio.Stop();
                }
            }
        }

        if (m_CurrentBullet)
        {
            m_CurrentBullet.transform.position = m_ChargePoint.transform.position;
        }
    }

    public override void fireByWeaponGourp(int groupIndex)
    {
        if (m_CurrentBullet == null)
        {
            LaunchSkill();
        }
        PressSkill();
    }

    public override bool LaunchSkill()
    {
        if (!base.LaunchSkill())
        {
            return false;
        }
        // Launching needs at least 300 Electric, since the first charge step takes 300 at once.
        if (m_ShipStruct.Electric < 300)
        {
            MessageShow.Instance.Messaage("能量不足~");
            return false;
        }

        if (m_CurrentBullet == null && m_ShipStruct.Electric > 300)
        {
            m_CurrentBullet = Instantiate(m_HighEnergyCrystalBullet);
            m_CurrentBullet.m_IsEmit = false;
            m_CurrentBullet.Ship = gameObject;
            m_CurrentBullet.OnBoomCallback = OnCurrentBulletBoom;

            FirstActive = true;

            if (m_ChargeAudio)
            {
                m_ChargeAudio.Play();
            }
        }

        return true;
    }

    public override bool PressSkill()
    {
        // For example, with m_ElectricPower at 200 and a 60 fps frame, one press moves about 3.3
        // Electric; holding for 2 s after the first 300 gives about 700 in total.
        float electric = m_ShipStruct.m_ElectricPower * Time.deltaTime;

        if (FirstActive)
        {
            electric = 300;
        }

        FirstActive = false;

        if (m_CurrentBullet == null)
        {
            return false;
        }

        m_ChargeFlag = true;
        m_ChargeTimeCount = 0.5f;

        // When Electric cannot cover this step, the timer is zeroed so the next Update releases
        // whatever is already charged.
        if (electric > m_ShipStruct.Electric)
        {
            m_ChargeTimeCount = 0;
            return true;
        }

        m_ChargeEnergy += electric;
        m_ShipStruct.Electric -= electric;

        if (m_CurrentBullet)
        {
            m_CurrentBullet.Energy = m_ChargeEnergy;
        }

        return true;
    }

    /// <summary>
    /// Runs if the bullet explodes while still charging. The Electric already spent is not
    /// refunded, and m_ChargeEnergy is cleared here, so a new bullet starts from nothing.
    /// </summary>
    private void OnCurrentBulletBoom()
    {
        m_ChargeEnergy = 0;
        m_CurrentBullet.OnBoomCallback = null;
        m_CurrentBullet.Death = true;
        m_CurrentBullet.gameObject.SetActive(false);
        m_CurrentBullet = null;

        if (m_ChargeAudio)
        {
            m_ChargeAudio.Stop();
        }
    }
}
