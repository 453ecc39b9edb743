/// <summary>
/// 小型导弹 标准-01. The first of the Standard rockets: unguided, so it has no Fire override and its
/// shots are never traced. Viper_S is its guided successor with slightly weaker figures, and
/// Standard-10 fires nine of its rockets per volley.
/// </summary>
public class MissileStandard01 : Missile
{
    public MissileStandard01()
    {
        m_Price = 45;
        m_Type = Item.ItemsType.WEAPON_SMALL_MISSILE_STANDARD01;
        m_Speciality = Speciality.RUIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_FIRE_STAR;
        m_DamageType = DamageType.TYPE_EXPLOSION;

        ShutRange = 16;
        m_TrunVelocity = 40;
        ShutVelocity = 11f;
        BulletFlyVelocity = 3.5f;
        Damage = 180f;
        m_Hp = 15f;
        m_DropRate = 0.2f;

        Name = "标准-01";
        Perview = "Textures/Weapon/WeaponSmall/Standard-01";
        WeaponResource = "Perfabs/Weapon/Small/Standard-01";
        BulletResource = "Perfabs/Bullet/MissileStandard01";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "火星空间站标准系列的第一代火箭弹，不制导，但威力和射程都很可靠。价格便宜，是太阳系里最常见的火箭弹。";
    }
}
