/// <summary>
/// Small kinetic weapon defined only by its constructor, which sets price, type, range, firing
/// values, damage and resources. Firing is left entirely to Weapon.
/// </summary>
internal class Tongue_38 : Weapon
{
    public Tongue_38()
    {
        m_Price = 50;
        m_Type = Item.ItemsType.WEAPON_SMALL_KINETICS_TONGUE_38;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_OTHER;
        ShutRange = 8.5f;
        ShutVelocity = 2.2f;
        BulletFlyVelocity = 12.8f;
        Damage = 45f;
        TurnSpeed = 90f;
        m_DropRate = 0.2f;
        m_ExplotionScale = 0.3f;
        Name = "长舌炮-38";
        Perview = "Textures/Weapon/WeaponSmall/Tongue-38";
        WeaponResource = "Perfabs/Weapon/Small/Tongue-38";
        BulletResource = "Perfabs/Bullet/LiveBullet";
        m_FireAudioResouce = "Perfabs/Audio/Pong";
        Description = "长舌炮-38是长舌炮系列中最小的炮台，有着不错的射程" + "。他的设计核心理念就是轻量化，几乎不会影响到航速的重量" + "让该武器成为了太阳系中最常用的武器。当然，最重要的还是" + "他便宜。";
    }
}
