/// <summary>
/// The plain light machine gun: one round per shot, fast, short-ranged and weak. ThreeLightMachineGun
/// is its stronger three-barrel version. Cheap enough to be bought again and again.
/// </summary>
internal class LightMachineGun : Weapon
{
    public LightMachineGun()
    {
        m_Price = 30;
        m_Type = Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN;
        m_Speciality = Speciality.POINT_DEFENSE;
        ResearchInfluence = InfluenceMG.INFLUENCE_OTHER;
        ShutRange = 3f;
        ShutVelocity = 0.15f;
        BulletFlyVelocity = 10f;
        Damage = 4f;
        TurnSpeed = 120f;
        m_DropRate = 0.25f;
        m_ShotErrorValueMax = 8f;
        m_ShotErrorValueIncrement = 0.5f;
        m_ExplotionScale = 0.2f;
        Name = "轻机枪";
        Perview = "Textures/Weapon/WeaponSmall/LightMachineGun";
        WeaponResource = "Perfabs/Weapon/Small/LightMachineGun";
        BulletResource = "Perfabs/Bullet/LiveBullet";
        m_FireAudioResouce = "Perfabs/Audio/Da";
        Description = "最常见的点防御武器，射速快，射程短，单发伤害很低" + "。密集的弹幕可以拦下来袭的导弹和舰载机，新手驾驶员也常" + "常把它当作主武器。价格便宜，多装几把也不心疼。";
    }
}
