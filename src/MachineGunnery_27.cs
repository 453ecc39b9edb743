/// <summary>
/// Burst-firing weapon that spreads one trigger across many shots. Fire records the ship and slot,
/// refills the magazine to 120 and returns null without shooting. Each update then calls
/// Weapon.Fire once whenever the accumulated time reaches 0.08 s, until the magazine is empty.
/// Calling Fire again mid-burst refills the magazine and extends the burst.
/// </summary>
internal class MachineGunnery_27 : Weapon
{
    private UnityEngine.GameObject m_MultiFireShip;

    private UnityEngine.Vector3 m_MultiFirePosition;

    private UnityEngine.Vector3 m_MultiFireDirection;

    /// <summary>
    /// Shots left in the current burst; zero means update does not fire.
    /// </summary>
    private int m_MagazineSize;

    /// <summary>
    /// Time since the last shot; Fire does not reset it, so the first shot of a new burst may come
    /// early.
    /// </summary>
    private float m_ContinueFireTimeCount;

    private int m_MagazineSizeMax = 120;

    /// <summary>
    /// Interval between burst shots; update fires at most one per call, so a burst of 120 lasts at
    /// least 9.6 s.
    /// </summary>
    private float m_ShotVelocity = 0.08f;

    public MachineGunnery_27()
    {
        m_Price = 460;
        m_Type = Item.ItemsType.WEAPON_MIDDLE_KINETICS_MACHINE_GUNNERY;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_FIRE_STAR;
        ShutRange = 9.5f;
        ShutVelocity = 14f;
        BulletFlyVelocity = 6f;
        Damage = 12f;
        TurnSpeed = 60f;
        m_ShotErrorValueMax = 45f;
        m_ShotErrorValueIncrement = 0.8f;
        m_ExplotionScale = 0.4f;
        Name = "多管机炮-27";
        Perview = "Textures/Weapon/WeaponMiddle/MachineGunnery-27";
        WeaponResource = "Perfabs/Weapon/Middle/MachineGunnery-27";
        BulletResource = "Perfabs/Bullet/LiveBullet";
        m_FireAudioResouce = "Perfabs/Audio/Pong";
        m_Level = Level.LEVEL_MIDDLE;
        Description = "超强大的火力，任何舰船都不想硬扛下他的一轮炮击" + "。常用在战场上做火力压制，缺点是火炮长时间射击导致炮管" + "过热需要较长的冷却时间，且快速炮击让射击误差飞快的叠加" + "。";
    }

    public override FlyItem Fire(UnityEngine.GameObject ship, WeaponSlot slot, UnityEngine.Vector3 position, UnityEngine.Vector3 direction)
    {
        Slot = slot;
        m_MultiFireShip = ship;
        m_MultiFireDirection = direction;
        m_MagazineSize = m_MagazineSizeMax;
        // No projectile is returned to the caller; every shot is fired later from update.
        return null;
    }

    public override int update()
    {
        base.update();
        if (m_MagazineSize > 0)
        {
            m_ContinueFireTimeCount += UnityEngine.Time.deltaTime;
            if (!(m_ContinueFireTimeCount < m_ShotVelocity))
            {
                m_MagazineSize--;
                m_ContinueFireTimeCount = 0f;
                // Position and direction are read from the slot at each shot, so the burst follows
                // the turret's current aim; Fire's position and direction arguments are not used
                // here.
                base.Fire(m_MultiFireShip, Slot, Slot.transform.position, Slot.CurrentWeaponDirection);
            }
        }
        return 1;
    }
}
