/// <summary>
/// Small automatic cannon between the light machine gun and Tongue_38: steady rate, middle range,
/// and an error that grows slowly while it keeps firing.
/// </summary>
internal class AutoGunnery : Weapon
{
    public AutoGunnery()
    {
        m_Price = 120;
        m_Type = Item.ItemsType.WEAPON_MIDDLE_KINETICS_AUTO_GUNNERY;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_FIRE_STAR;
        ShutRange = 6.5f;
        ShutVelocity = 0.6f;
        BulletFlyVelocity = 11f;
        Damage = 14f;
        TurnSpeed = 100f;
        m_DropRate = 0.15f;
        m_ShotErrorValueMax = 12f;
        m_ShotErrorValueIncrement = 1.5f;
        m_ExplotionScale = 0.3f;
        Name = "自动机炮";
        Perview = "Textures/Weapon/WeaponSmall/AutoGunnery";
        WeaponResource = "Perfabs/Weapon/Small/AutoGunnery";
        BulletResource = "Perfabs/Bullet/LiveBullet";
        m_FireAudioResouce = "Perfabs/Audio/Pong";
        Description = "火星空间站量产的小型自动机炮，射速和射程都很均衡" + "，连续射击时误差会慢慢变大。比长舌炮打得快，比轻机枪打" + "得远，适合刚拿到驾照的驾驶员。";
    }
}
