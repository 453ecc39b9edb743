/*
 * Continuous beam weapon drawn as a LineRenderer. Init builds the line and parents a looping audio
 * source and an impact particle effect under it, so Init must run before Fire. Each Fire call
 * drains electric, raycasts from the slot, damages the first accepted hit and sets the beam
 * length. The intensity value m_IsBilibili links Fire and update: Fire raises it and zeroes
 * m_AttenuationCount. After m_Attenuation seconds without Fire, update lowers it, shrinking width
 * and alpha until the beam is hidden.
 */
using System;
using UnityEngine;

internal class Laser : Weapon
{
    /// <summary>
    /// Beam intensity, where zero means idle. Fire adds deltaTime*10 per call and starts the sound
    /// only at exactly zero; update's decay step lowers it by deltaTime*2 and clamps it to the
    /// range 0 to 1.
    /// </summary>
    public float m_IsBilibili;

    public float m_Width = 0.1f;

    protected LineRenderer m_Laser;

    /// <summary>
    /// Seconds without Fire before the intensity starts to decay; Init overwrites it with
    /// ShutVelocity.
    /// </summary>
    protected float m_Attenuation = 1f;

    /// <summary>
    /// Seconds since the last Fire; Fire zeroes it and update adds deltaTime.
    /// </summary>
    protected float m_AttenuationCount = 1f;

    /// <summary>
    /// Electric drained by each Fire call; the shot is refused outright when the ship holds less.
    /// </summary>
    protected float m_EnergyConsumption = 3f;

    protected string m_BoomEndEffect = "Perfabs/Effect/LaserBoomEnd";

    protected Vector4 m_StartColor = new Vector4(1f, 1f, 0f, 1f);

    protected Vector4 m_EndColor = new Vector4(1f, 1f, 0f, 1f);

    private ParticleSystem m_LaserBoomEndObj;

    private AudioSource m_LaserDuration;

    public Laser()
    {
        Damage = 10f;
        m_ShotErrorValueBase = 0f;
        m_ShotErrorValueMax = 0f;
        m_ShotErrorValueIncrement = 0f;
    }

    public override void Init(Ship ship, WeaponSlot slot)
    {
        base.Init(ship, slot);
        // The constructors have already run by the time Init is called, so this takes each
        // subclass's ShutVelocity, for example 0.1 s for Tripper and Wasp_S1.
        m_Attenuation = ShutVelocity;
        UnityEngine.GameObject laserObject = new UnityEngine.GameObject();
        laserObject.name = "Laser";
        m_Laser = laserObject.AddComponent<LineRenderer>();
        // Both points start at the local origin; Fire only moves point 1, so the beam always
        // starts at the emitter.
        Vector3[] positions = new Vector3[2];
        m_Laser.SetPositions(positions);
        m_Laser.numCapVertices = 3;
        m_Laser.startWidth = m_Width;
        m_Laser.endWidth = m_Width;
        m_Laser.gameObject.SetActive(false);
        m_Laser.startColor = m_StartColor;
        m_Laser.endColor = m_EndColor;
        // Local space makes the line follow the emitter's rotation once it is parented; Fire draws
        // it along local up.
        m_Laser.useWorldSpace = false;
        m_Laser.material = Resources.Load<Material>("Materials/Line");
        m_Laser.material.color = new Vector4(1f, 1f, 1f, 1f);
        m_Laser.sortingLayerName = "Item";
        m_LaserDuration = UnityEngine.Object.Instantiate(Resources.Load<AudioSource>("Perfabs/Audio/LaserDuration")).GetComponent<AudioSource>();
        if (m_LaserDuration)
        {
            m_LaserDuration.transform.SetParent(m_Laser.transform);
            m_LaserDuration.loop = true;
        }
        UnityEngine.GameObject boomEndObject = UnityEngine.Object.Instantiate(Resources.Load<UnityEngine.GameObject>(m_BoomEndEffect));
        if (boomEndObject)
        {
            m_LaserBoomEndObj = boomEndObject.GetComponent<ParticleSystem>();
            m_LaserBoomEndObj.transform.SetParent(m_Laser.transform);
            m_LaserBoomEndObj.transform.localScale = new Vector3(1f, 1f, 1f);
            m_LaserBoomEndObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    public override FlyItem Fire(UnityEngine.GameObject ship, WeaponSlot slot, UnityEngine.Vector3 position, UnityEngine.Vector3 direction)
    {
        Ship owner = ship.GetComponent<Ship>();
        // On a refused shot m_IsBilibili and m_AttenuationCount are left alone, so update goes on
        // fading a beam that was already showing.
        if (owner.m_ShipStruct.Electric < m_EnergyConsumption)
        {
            return null;
        }
        owner.m_ShipStruct.Electric -= m_EnergyConsumption;
        // Passing false for worldPositionStays snaps the beam to the emitter's origin instead of
        // keeping its old world position.
        m_Laser.gameObject.transform.SetParent(slot.EmiterObject.transform, worldPositionStays: false);
        // Uses the reciprocal of the slot's local scale; for example, a slot scaled 2 gives 0.5
        // here.
        m_Laser.transform.localScale = new Vector3(1f / slot.transform.localScale.x, 1f / slot.transform.localScale.y, 1f / slot.transform.localScale.z);
        m_LaserDuration.gameObject.transform.SetParent(slot.EmiterObject.transform);
        m_LaserDuration.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        float distance = ShutRange;
        int mask = LayerMask.GetMask("Ship") | LayerMask.GetMask("Shild") | LayerMask.GetMask("Missile");
        RaycastHit2D[] hits = Physics2D.RaycastAll(slot.transform.position, direction, distance, mask);
        bool hitFound = false;
        foreach (RaycastHit2D hit in hits)
        {
            // Only a collider that UtilsGame.IsOfShips accepts against the owner, or one carrying
            // MissileFunction, counts; any other hit is skipped and the loop moves on.
            if (hit && (UtilsGame.IsOfShips(owner, hit.collider.gameObject) || hit.collider.gameObject.GetComponent<MissileFunction>() != null))
            {
                hitFound = true;
                // The length is measured from the beam's world position to the hit point, so the
                // line ends at the target instead of at full range.
                distance = (new Vector3(hit.point.x, hit.point.y) - m_Laser.transform.position).magnitude;
                // Damage is applied once per Fire call, so the damage per second follows how often
                // Fire is called.
                FlyItem.CalcDamage(hit.collider, ship, Damage, m_DamageType);
                // Every branch below breaks, so at most one target is hit per call; the effect is
                // moved to the hit and is started only when it is not already playing.
                if (!m_LaserBoomEndObj)
                {
                    break;
                }
                m_LaserBoomEndObj.transform.position = hit.point;
                if (!m_LaserBoomEndObj.isPlaying)
                {
                    m_LaserBoomEndObj.Play();
                    break;
                }
                break;
            }
        }
        // When nothing is hit the impact effect is stopped, and the beam keeps the full ShutRange
        // length.
        if (!hitFound && m_LaserBoomEndObj && m_LaserBoomEndObj.isPlaying)
        {
            m_LaserBoomEndObj.Stop();
        }
        m_Laser.SetPosition(1, new Vector3(0f, 1f, 0f) * distance);
        // The fire sound and the loop start only when the beam comes out of idle, so holding fire
        // does not restart the audio every frame.
        if (m_IsBilibili == 0f)
        {
            PlayFireSound(owner, position);
            m_LaserDuration.loop = true;
            m_LaserDuration.Play();
        }
        // For example, at a deltaTime of 0.0167 each call adds about 0.167.
        m_IsBilibili += Time.deltaTime * 10f;
        m_AttenuationCount = 0f;
        m_Laser.gameObject.SetActive(true);
        return null;
    }

    public override int update()
    {
        base.update();
        // Once the beam is idle, clearing loop lets the current clip play to its end and stop.
        if (m_IsBilibili <= 0f)
        {
            if (m_LaserDuration.loop)
            {
                m_LaserDuration.loop = false;
            }
            return 1;
        }
        m_AttenuationCount += Time.deltaTime;
        // Decay begins only after m_Attenuation seconds without Fire, at 2 per second; from 1, the
        // beam fades out in 0.5 s.
        if (m_AttenuationCount >= m_Attenuation)
        {
            m_IsBilibili = Mathf.Clamp(m_IsBilibili - Time.deltaTime * 2f, 0f, 1f);
        }
        if (m_IsBilibili <= 0f)
        {
            m_Laser.gameObject.SetActive(false);
        }
        // The start alpha already reaches 1 at an intensity of 0.1, while the end alpha tracks the
        // intensity directly, so the far end of the beam fades first.
        m_StartColor.w = Mathf.Clamp(m_IsBilibili * 10f, 0f, 1f);
        m_EndColor.w = Mathf.Clamp(m_IsBilibili, 0f, 1f);
        m_Laser.startColor = m_StartColor;
        m_Laser.endColor = m_EndColor;
        // At an intensity of 1 with the default m_Width of 0.1, the widths are 0.13 at the start
        // and 0.05 at the end.
        m_Laser.startWidth = m_Width * 1.3f * m_IsBilibili;
        m_Laser.endWidth = m_Width * 0.5f * m_IsBilibili;
        return 1;
    }
}
