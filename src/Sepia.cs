/*
 * Sepia's skill thrusts the ship along its up axis, fires an explosive projectile backwards from
 * the emit point and leaves a dark fog cloud there; the AI launches it only while retreating and
 * ignores the chase and fight states.
 */
using UnityEngine;

public class Sepia : Ship
{
    public float m_DurationTimeMax = 12;
    public GameObject m_ProjectilePerfab;
    public GameObject m_EmitPoint;
    public ParticleSystem m_DarkFog;

    // Start is called before the first frame update
    protected void Start()
    {
        base.Start();
    }

    float m_DurationTimeCount = 0;

    // Update is called once per frame
    protected new void Update()
    {
        base.Update();
    }

    public override bool LaunchSkill()
    {
        if (!base.LaunchSkill()) return false;
        AddForce(transform.up, 800.0f);

        GameObject lObject = Instantiate(m_ProjectilePerfab);
        FlyItem lFlyItem = lObject.GetComponent<FlyItem>();
        if (lFlyItem)
        {
            // The shot travels opposite to the thrust, so it trails behind the ship.
            lFlyItem.InitParameter(m_EmitPoint.transform.position, -transform.up, 3, 7, 180, "", Weapon.DamageType.TYPE_EXPLOSION, this, null);
        }

        ParticleSystem lDarkFog = Instantiate(m_DarkFog.gameObject).GetComponent<ParticleSystem>();
        lDarkFog.transform.position = m_EmitPoint.transform.position;
        lDarkFog.Play();
        // Each fog copy is removed after its main duration.
        Destroy(lDarkFog.gameObject, lDarkFog.main.duration);
        return true;
    }

    public override void OnChase()
    {
    }

    public override void OnFight()
    {
    }

    public override void OnRetreat()
    {
        if (SkillIsReady)
        {
            LaunchSkill();
        }
    }
}
