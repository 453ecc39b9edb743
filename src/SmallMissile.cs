/*
 * Small missile weapons and carrier craft. Each missile class fills its stats in the constructor;
 * Cupid and Viper_S also override Fire to switch on homing, Cupid spawning two missiles per shot.
 * UAV turns normal firing off: FireRequst spends ship electricity to launch a craft from the
 * loaded count and tracks it, update reloads the slot up to capacity, and Recycle or RemoveUAV
 * drop a tracked craft, Recycle also refunding power. Jeremy and Saber are UAV presets.
 */
using System.Collections.Generic;
using UnityEngine;
using Ether.DualityShip;



/// <summary>
/// 小型 电磁脉冲
/// </summary>
public class Cupid : Missile
{
    public Cupid()
    {
        m_Price = 520;

        m_Type = Item.ItemsType.WEAPON_SMALL_MISSILE_CUPID;
        m_Speciality = Speciality.MAIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_FOLK;
        m_DamageType = DamageType.TYPE_KINETIC;

        ShutRange = 11;
        m_TrunVelocity = 100;
        ShutVelocity = 16.4f;
        BulletFlyVelocity = 7f;
        Damage = 140f;
        m_DropRate = 0.01f;
        m_ShotErrorValueBase = 80;
        m_Hp = 40;
     
        Name = "丘比特";
        Perview = "Textures/Weapon/WeaponSmall/Cupid";
        WeaponResource = "Perfabs/Weapon/Small/Cupid";
        BulletResource = "Perfabs/Bullet/Cupid";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "民间研制的丘比特导弹.奇怪的造型让人感觉这东西根本跑不起来，但它以一种奇怪的逻辑在运作，护盾被他碰见" +
            "了都会被软化，专业的名词是EMP爆弹。专业的工程师根本不屑去捣鼓这个东西，所以该武器一直没有被量产，价格高高挂起。";
    }
    /// <summary>
    /// Each shot calls base.Fire twice, launching two homing missiles; only the second projectile
    /// is returned to the caller.
    /// </summary>
    public override FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        Slot = slot;
        MissileFunction missileFunction = base.Fire(ship, slot, position, direction) as MissileFunction;
        if (missileFunction)
        {
            missileFunction.m_Trace = true;
        }

        FlyItem item = base.Fire(ship, slot, position, direction);
        missileFunction = item as MissileFunction;
        if (missileFunction)
        {
            missileFunction.m_Trace = true;
        }

        return item;
    }
}

/// <summary>
/// 小型导弹 死神
/// </summary>
public class Death : Missile
{

    /// <summary>
    /// No Fire override, so this class never sets m_Trace; m_Hp 42 replaces the Missile default of
    /// 10.
    /// </summary>
    public Death()
    {
        m_Price = 180;

        m_Type = Item.ItemsType.WEAPON_SMALL_MISSILE_DEATH;
        m_Speciality = Speciality.RUIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_OTHER;
        m_DamageType = DamageType.TYPE_EXPLOSION;
      

        ShutRange = 18;
        m_TrunVelocity = 60;
        ShutVelocity = 120f;
        BulletFlyVelocity = 2.5f;
        Damage = 1440f;
        m_Hp = 42;
        m_DropRate = 0.08f;


        Name = "死神";
        Perview = "Textures/Weapon/WeaponSmall/Death";
        WeaponResource = "Perfabs/Weapon/Small/Death";
        BulletResource = "Perfabs/Bullet/Death";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "第一次太阳系爆发早期从地联开始慢慢出现这种武器，在同等级的火箭弹中超量的吨位使它能一发收走大多数战舰。没有人知道这种火箭弹在哪里制造的。" +
            "各个组织明面上禁止这种武器，但暗地还是常常看见它的影子。当人们在战场上，看到一缕红光闪过心中都会祈祷这个红光不会命中自己，因为大家都很清楚，这是死神来了。";


    }





}
/// <summary>
/// 小型导弹 毒蛇.S
/// </summary>
public class Viper_S : Missile
{

    public Viper_S()
    {
        m_Price = 66;
        m_Type = Item.ItemsType.WEAPON_SMALL_MISSILE_VIPER_S;

        m_Speciality = Speciality.RUIN;
        ResearchInfluence = InfluenceMG.INFLUENCE_FIRE_STAR;
        m_DamageType = DamageType.TYPE_EXPLOSION;

        ShutRange = 15;
        m_TrunVelocity = 40;
        ShutVelocity = 12.4f;
        BulletFlyVelocity = 3f;
        Damage = 160f;
        m_DropRate = 0.2f;

        m_Hp = 13f;

        Name = "毒蛇-S";
        Perview = "Textures/Weapon/WeaponSmall/Viper-S";
        WeaponResource = "Perfabs/Weapon/Small/Viper-S";
        BulletResource = "Perfabs/Bullet/Viper-S";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "标准-01的改良版，加上了热能制导系统，但各方面的数据相对标准-01来说会略逊一些，即使如此更多的新人驾驶员还是更愿意使用这款武器。";


    }
    /// <summary>
    /// One missile per shot, with homing switched on after the base Missile.Fire has applied hit
    /// points and target.
    /// </summary>
    public override FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        Slot = slot;
        FlyItem item = base.Fire(ship, slot, position, direction);
        MissileFunction missileFunction = item as MissileFunction;
        if (missileFunction)
        {
            missileFunction.m_Trace = true;
        }
        return item;
    }
}

public class WeatherMonkey : Missile
{
    /// <summary>
    /// m_Hp is not set, so this missile keeps Missile's default of 10.
    /// </summary>
    public WeatherMonkey()
    {
        m_Price = 7;
        m_Type = Item.ItemsType.WEAPON_SMALL_WEATHERMONKEY;
        ResearchInfluence = InfluenceMG.INFLUENCE_FOLK;
        m_DamageType = DamageType.TYPE_EXPLOSION;

        ShutRange = 8;
        m_TrunVelocity = 60;
        ShutVelocity = 0.8f;
        BulletFlyVelocity = 6f;
        Damage = 1.7f;
        m_DropRate = 0.04f;

        Name = "窜天猴";
        Perview = "Textures/Weapon/WeaponSmall/WeatherMonkey";
        WeaponResource = "Perfabs/Weapon/Small/WeatherMonkey";
        BulletResource = "Perfabs/Bullet/WeatherMonkey";
        m_FireAudioResouce = "Perfabs/Audio/Buillllllll";
        Description = "这里是比比西为您报道，近日外国一男子研发了能在太空中飞行八公里的窜天猴，在国际公共太空中释放，打中了" +
            "巡游的护卫舰，造成了及其恶劣的影响。在这里比比西提醒各位，请不要在太空里释放烟花爆竹，让我们一起来维护美好的太空。比比西将为您持续报道。";

    }
}


#region 舰载机

/// <summary>
/// 母舰 杰瑞米
/// </summary>
class Jeremy : UAV
{
    /// <summary>
    /// Bomb-type carrier craft; loading capacity, ammo capacity and turn speed are left at the UAV
    /// defaults of 2, 1 and 90, and each launch costs 400 electricity.
    /// </summary>
    public Jeremy()
    {
        m_Price = 3000;

        m_Speciality = Speciality.MAIN;
        m_Type = Item.ItemsType.WEAPON_MIDDLE_UAV_JEREMY;
        ResearchInfluence = InfluenceMG.INFLUENCE_EARTH;
        m_DamageType = DamageType.TYPE_KINETIC;
        m_Level = Level.LEVEL_MIDDLE;

        ShutRange = 200;
        ShutVelocity = 13.4f;
        BulletFlyVelocity = 2.8f;
        Damage = 25f;
        m_ShotErrorValueBase = 0;
        m_ShotErrorValueMax = 0;

        m_DropRate = 0.025f;
        m_UAVHP = 90f;
        m_BornSpend = 400;
        m_UAVType = UAVType.TYPE_BOMB;

        Name = "杰瑞米(舰载机)";
        Perview = "Textures/Weapon/WeaponMiddle/Jeremy";
        WeaponResource = "Perfabs/Weapon/Middle/Jeremy";
        BulletResource = "Perfabs/Bullet/UAV/Jeremy";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "搭载了毒蛇-S制导导弹，可以让母舰在超远距离打击无护盾目标，缺点是发射一发导弹后需要回到母舰补给。";
    }
}

/// <summary>
/// 母舰 锐利
/// </summary>
class Saber : UAV
{
    /// <summary>
    /// Each launch costs 200 electricity, craft carry 100 rounds instead of 1 and turn at 160;
    /// m_UAVType is not set, so it stays at the enum default TYPE_FIGHT.
    /// </summary>
    public Saber()
    {

        m_Price = 3000;

        m_AmmoCapacity = 100;
        m_Speciality = Speciality.MAIN;
        m_Type = Item.ItemsType.WEAPON_MIDDLE_UAV_SABER;
        ResearchInfluence = InfluenceMG.INFLUENCE_EARTH;
        m_DamageType = DamageType.TYPE_KINETIC;

        m_Level = Level.LEVEL_MIDDLE;
        ShutRange = 200;
        m_BornSpend = 200;
        m_LoadingCapacity = 2;
        m_LoadingCount = 2;
        m_TrunVelocity = 160;
        ShutVelocity = 9.5f;
        BulletFlyVelocity = 4.1f;
        m_DropRate = 0.03f;
        Damage = 25f;
        m_ShotErrorValueBase = 0;
        m_ShotErrorValueMax = 0;
        m_UAVHP = 110;

        Name = "剑士(舰载机)";
        Perview = "Textures/Weapon/WeaponMiddle/Saber";
        WeaponResource = "Perfabs/Weapon/Middle/Saber";
        BulletResource = "Perfabs/Bullet/UAV/Saber";
        m_FireAudioResouce = "Perfabs/Audio/PuHu";
        Description = "搭载了一把轻机枪，强劲的轻机枪可以让敌人无暇估计到别的东西且难以展开护盾，该舰载机如同战场上的战士一样与敌人做近身战。但如果只是少量的该类型舰载机很难起到比较明显的作用。";
    }
}
/// <summary>
/// Carrier weapon: craft leave only through FireRequst, and launched craft are kept in a list so
/// targets and states can be pushed to them and they can be taken back.
/// </summary>
class UAV : Weapon
{
    public int CurrentNumberOfUAV//当前的舰载机数量，等于子弹发射的值加摆放在飞船里面的值
    {
        // E.g. one craft out and one still loaded gives 2.
        get { return m_UAVSortileList.Count + m_LoadingCount; }
    }
    public float m_TrunVelocity = 90;//无人机转向的速度
    public float m_UAVHP = 100;//无人机的HP
    public int m_LoadingCapacity = 2;//无人机的装载上限
    public int m_LoadingCount = 2;//装载长度(当前的剩余数量,用来发射子弹计算必须>=0)
    public int m_AmmoCapacity = 1;//弹仓容量
    public float m_BornSpend = 300;//每次无人机生成花费的电力
    public enum UAVType
    {
        TYPE_FIGHT = 0,
        TYPE_BOMB = 1
    }
    public UAVType m_UAVType;//设置类型，不同类型导致无人机的个体不同
    public Ship m_Target;//设定的无人机的攻击对象
    List<UAVFunction> m_UAVSortileList = new List<UAVFunction>();//飞舰所有发射出去子弹的引用
    float m_OutTimeMax = 1.5f;//生成无人机需要准备的时间
    /// <summary>
    /// Starting at the maximum lets the first launch go out without waiting.
    /// </summary>
    float m_OutTime = 1.5f;//记录

    public UAV()
    {
        m_IsCanShot = false;
    }
    //发射舰载机
    public override FlyItem FireRequst(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        if (ship)
        {
            // m_Ship is refreshed on every request, and keeps the value from an earlier call if
            // ship is null.
            m_Ship = ship.GetComponent<Ship>();
        }
        Slot = slot;
        if (m_LoadingCount <= 0)//装载长度(当前的剩余数量,用来发射子弹计算必须>=0)
        {
            return null;
        }
        if (m_OutTime < m_OutTimeMax)//生成无人机需要准备的时间
        {
            return null;
        }
        if (!m_Ship || m_Ship.m_ShipStruct.Electric < m_BornSpend)//资源不足无法发射
        {
            return null;
        }
        m_Ship.m_ShipStruct.Electric -= m_BornSpend;

        m_OutTime = 0;
        // Calls Weapon.Fire directly because this class's own Fire override returns null.
        FlyItem item = base.Fire(ship, slot, position, direction);
        UAVFunction uav = item as UAVFunction;
        if (uav)
        {
            uav.m_HP = m_UAVHP;
            uav.m_AmmoCapacity = m_AmmoCapacity;
            // A target chosen earlier through ArmShip is handed to every new craft at launch.
            if (m_Target)
            {
                uav.Target = m_Target.gameObject;
            }
        }


        m_LoadingCount--;
        m_UAVSortileList.Add(uav);//发射出去的无人机进行记录

        return item;
    }



    //对某个飞机实施攻击
    public void ArmShip(Ship ship)
    {
        if (ship == null)
        {
            return;
        }
        m_Target = ship;
        foreach (var item in m_UAVSortileList)
        {
            item.Target = ship.gameObject;
        }
    }




    /// <summary>
    /// Returning null means a plain Fire call spawns nothing; launches happen only through
    /// FireRequst.
    /// </summary>
    public override FlyItem Fire(GameObject ship, WeaponSlot slot, Vector3 position, Vector3 direction)
    {
        return null;
    }

    //检测当前摆放在舰载机发射组件的舰载机个数
    public override int update()
    {
        // Reload one craft when the slot reports ready and loaded plus launched is under capacity,
        // e.g. capacity 2 with one out and none loaded gives 1 < 2, so one is loaded and the
        // slot's readiness and cooling are consumed.
        if (Slot && Slot.m_FireReady && (m_LoadingCount + m_UAVSortileList.Count) < m_LoadingCapacity && m_Ship)//装载总容量大于当前数量，
                                                                                                                //且发射组件准备就绪的情况下，进行装载
        {
            m_LoadingCount++;
            Slot.m_FireReady = false;
            Slot.ShutCooling = 0;
        }
        // Grows every frame, so the launch delay keeps counting even while nothing is loaded.
        m_OutTime += Time.deltaTime;//发射舰载机需要的冷却时间

        return base.update();
    }

    //设置所有UAV的任务状态
    public void SetUAVState(UAVFunction.State state)
    {
        // Only craft still tracked in the list receive the new state.
        foreach (var item in m_UAVSortileList)
        {
            item.m_State = state;
        }
    }

    //回收子弹到飞舰中
    public void Recycle(UAVFunction uav)
    {
        // Removes the craft from the list, returns it to the loaded count and refunds three
        // quarters of the launch cost, e.g. 225 back from 300, so a recovered sortie costs 75.
        RemoveUAV(uav);
        m_LoadingCount++;
        if (m_Ship)
        {
            m_Ship.m_ShipStruct.Electric += m_BornSpend * 0.75f;
        }
    }

    //删除无人机功能体子弹
    public void RemoveUAV(UAVFunction uav)
    {
        // Unlike Recycle, the craft is not returned to the loaded count, so the lower total lets
        // update reload the slot up to capacity.
        m_UAVSortileList.Remove(uav);
    }
}
#endregion
