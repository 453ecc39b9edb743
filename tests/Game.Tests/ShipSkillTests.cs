using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShipSkillTests
{
    static First NewFirst(string influence, Vector3 position)
    {
        First first = Object.Instantiate(Resources.Load<GameObject>(Prefabs.FIRST)).GetComponent<First>();
        first.m_ShipStruct.m_Influence = influence;
        first.transform.position = position;
        return first;
    }

    static T Part<T>(Ship ship, string name) where T : Component
    {
        return Prefabs.AddChild(ship.gameObject, name, true).AddComponent<T>();
    }

    [Fact]
    public void SkillIconMasksTheCooldownOfTheControlledShipsSkill()
    {
        World.Reset();
        First ship = null;
        SkillIcon icon = null;
        World.Load(() =>
        {
            ship = NewFirst(InfluenceMG.INFLUENCE_PLAYER, Vector3.zero);
            Control control = World.Add<Control>("Control", c => c.ControlShp = ship);
            icon = World.Add<SkillIcon>("SkillIcon", s =>
            {
                s.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(40, 100);
                s.CoolingMask = World.Add<Image>("CoolingMask", null, s.gameObject).gameObject;
                s.m_CoolCompleteAudio = s.gameObject.AddComponent<AudioSource>();
                s.m_CoolCompleteAudio.clip = AudioClip.Create("Ready", 1000, 1, 1000, false);
                s.m_Controle = control;
            });
        });
        RectTransform mask = icon.CoolingMask.GetComponent<RectTransform>();
        Assert.Equal(0, mask.sizeDelta.y);

        Assert.True(ship.LaunchSkill());
        Assert.False(ship.LaunchSkill());
        Assert.Equal(2.3f, ship.VelocityMutiple, 3);
        Assert.True(ship.AdditionalEngine1.activeSelf);
        Assert.True(ship.m_AdditionalWeaponSlotLeft.GetComponent<WeaponSlot>().m_FireLicense);

        World.Frames(300);
        Assert.InRange(mask.sizeDelta.y, 49, 51);
        Assert.Equal(90, ship.WingRight.transform.localRotation.eulerAngles.z, 1);
        Assert.False(icon.m_CoolCompleteAudio.isPlaying);

        World.Frames(300);
        Assert.Equal(0, mask.sizeDelta.y);
        Assert.True(icon.m_CoolCompleteAudio.isPlaying);

        World.Frames(240);
        Assert.Equal(1, ship.VelocityMutiple, 3);
        Assert.False(ship.AdditionalEngine1.activeSelf);
        Assert.False(ship.m_AdditionalWeaponSlotLeft.GetComponent<WeaponSlot>().m_FireLicense);
    }

    [Fact]
    public void UnguidedShipChasesFightsInRangeAndRetreatsWhenWorn()
    {
        World.Reset();
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        World.RegisterSound("Perfabs/Audio/Da");
        Control control = null;
        First enemy = null;
        World.Load(() =>
        {
            control = World.Add<Control>("Control");
            enemy = NewFirst(InfluenceMG.INFLUENCE_FOLK, new Vector3(0, 20, 0));
        });
        Ship target = control.ControlShp = Player.Instance.m_Ships[0];
        int shots = 0;
        float shotDistance = 0;
        enemy.m_WeaponSlots[0].OnFireCallback = () =>
        {
            shots++;
            shotDistance = Vector3.Distance(enemy.transform.position, target.transform.position);
        };
        float Distance() => Vector3.Distance(enemy.transform.position, target.transform.position);

        Assert.Equal(2.3f, enemy.VelocityMutiple, 3);
        Assert.True(enemy.SkillCoolingTimeCount < 1);
        for (int i = 0; i < 600 && shots == 0; i++)
        {
            World.Frames(1);
        }
        Assert.Equal(1, shots);
        Assert.InRange(shotDistance, 0, 3);
        Assert.Same(target.gameObject, enemy.m_WeaponSlots[0].Target);

        enemy.m_ShipStruct.StructurePoint = 20;
        World.Frames(240);
        Assert.True(Distance() > 8);
    }

    [Fact]
    public void TimedSkillsChangeTheShipAndUndoItWhenTheyEnd()
    {
        World.Reset();
        World.Load();
        string other = InfluenceMG.INFLUENCE_OTHER;
        Byte byteShip = World.Ship<Byte>(other, new Vector3(0, 0, 0));
        byteShip.m_Rage = Part<ParticleSystem>(byteShip, "Rage");
        byteShip.m_RageAudio = Part<AudioSource>(byteShip, "RageAudio");
        IntenseFall fall = World.Ship<IntenseFall>(other, new Vector3(10, 0, 0));
        fall.m_Rage = Part<ParticleSystem>(fall, "Rage");
        fall.m_RageAudio = Part<AudioSource>(fall, "RageAudio");
        Rider rider = World.Ship<Rider>(other, new Vector3(20, 0, 0));
        rider.m_AddtionalFireTell = Part<ParticleSystem>(rider, "FireTell");
        Cat cat = World.Ship<Cat>(other, new Vector3(30, 0, 0));
        cat.m_BigBaby = Prefabs.AddSlot(cat.gameObject, "BigBaby", false).gameObject;
        AmyDonkey amy = World.Ship<AmyDonkey>(other, new Vector3(40, 0, 0));
        amy.m_AdditionalWeaponSlotLeft = Prefabs.AddSlot(amy.gameObject, "SlotLeft", false);
        amy.m_AdditionalWeaponSlotRight = Prefabs.AddSlot(amy.gameObject, "SlotRight", false);
        amy.m_AdditionalShild = Part<ShildFunction>(amy, "Shild");
        amy.WingLeft = Prefabs.AddChild(amy.gameObject, "WingLeft", true);
        amy.WingRight = Prefabs.AddChild(amy.gameObject, "WingRight", true);
        VegetableBird bird = World.Ship<VegetableBird>(other, new Vector3(50, 0, 0));
        bird.m_SkillEffct = Part<ParticleSystem>(bird, "Effect");
        World.Frames(1);

        Ship[] ships = { byteShip, fall, rider, cat, amy, bird };
        Assert.All(ships, s => Assert.True(s.LaunchSkill()));
        Assert.Equal(1.65f, byteShip.ShotVelocityMutiple, 3);
        Assert.Equal(2, fall.ShotVelocityMutiple, 3);
        Assert.Equal(5.3f, rider.VelocityMutiple, 3);
        Assert.Equal(0.2f, cat.SideMoveMutiple, 3);
        Assert.True(cat.m_BigBaby.GetComponent<WeaponSlot>().m_FireLicense);
        Assert.Equal(1600, amy.m_AdditionalShild.m_FixedEnargy);
        Assert.True(amy.m_AdditionalShild.gameObject.activeSelf && amy.m_AdditionalWeaponSlotLeft.m_FireLicense);
        Assert.Equal(800, bird.m_ShipStruct.Electric);

        World.Frames(1);
        Assert.Equal(30, byteShip.VelocityMutiple);
        rider.moveBack();
        World.Frames(5);
        Assert.Equal(1, byteShip.VelocityMutiple);
        Assert.True(rider.GetComponent<Rigidbody2D>().velocity.y > 0);

        World.Frames(234);
        Assert.Equal(1, fall.ShotVelocityMutiple, 3);
        Assert.False(fall.m_FireLicense);
        World.Frames(120);
        Assert.True(fall.m_FireLicense);
        Assert.Equal(1, rider.VelocityMutiple, 3);
        Assert.Equal(1, rider.RotationMutiple, 3);
        World.Frames(60);
        Assert.Equal(1, byteShip.ShotVelocityMutiple);
        Assert.False(byteShip.m_Rage.main.loop);
        Assert.Equal(800, bird.m_ShipStruct.Electric);

        World.Frames(240);
        Assert.True(cat.LaunchSkill());
        Assert.Equal(1, cat.SideMoveMutiple, 3);
        Assert.Equal(1, cat.RotationMutiple, 3);
        World.Frames(70);
        Assert.False(cat.m_BigBaby.GetComponent<WeaponSlot>().m_FireLicense);

        World.Frames(420);
        Assert.False(amy.m_AdditionalShild.gameObject.activeSelf);
        Assert.False(amy.m_AdditionalWeaponSlotLeft.m_FireLicense);
    }

    [Fact]
    public void ShotSkillsPayTheirCostAndSendTheirShots()
    {
        World.Reset();
        World.Load();
        GameObject bullet = World.RegisterFlyItem<Bullet>("Test/Bullet");
        string other = InfluenceMG.INFLUENCE_OTHER;
        Tank tank = World.Ship<Tank>(other, new Vector3(0, 0, 0));
        tank.m_Bullet1Perfab = tank.m_Bullet2Perfab = tank.m_Bullet3Perfab = bullet;
        Sepia sepia = World.Ship<Sepia>(other, new Vector3(10, 0, 0));
        sepia.m_ProjectilePerfab = bullet;
        sepia.m_EmitPoint = Prefabs.AddChild(sepia.gameObject, "EmitPoint", true);
        sepia.m_EmitPoint.transform.localPosition = new Vector3(0, -1, 0);
        sepia.m_DarkFog = BattleTests.Prefab<ParticleSystem>("Test/DarkFog", null);
        HighEnergyCrystalGunery gunery = World.Ship<HighEnergyCrystalGunery>(other, new Vector3(20, 0, 0));
        gunery.m_HighEnergyCrystalBullet = BattleTests.Prefab<Ether.DualityShip.HighEnergyCrystalBullet>("Test/Crystal", null);
        gunery.m_ChargePoint = Prefabs.AddChild(gunery.gameObject, "ChargePoint", true);
        World.Frames(1);

        Assert.False(tank.LaunchSkill());
        Assert.Equal("能量或结构值不足。", World.Messages[0]);
        tank.m_ShipStruct.StructurePoint = 400;
        Assert.True(tank.LaunchSkill());
        Assert.Equal(20, Object.FindObjectsOfType<Bullet>().Length);
        Assert.Equal(200, tank.m_ShipStruct.StructurePoint);
        Assert.Equal(300, tank.m_ShipStruct.Electric);

        Assert.True(sepia.LaunchSkill());
        Bullet ink = Object.FindObjectsOfType<Bullet>().Last();
        Assert.Equal(Vector3.down, ink.FlyDirection);
        Assert.Equal(new Vector3(10, -1, 0), ink.transform.position);
        ParticleSystem fog = Object.FindObjectsOfType<ParticleSystem>().Single();
        Assert.True(fog.isPlaying);

        for (int i = 0; i < 30; i++)
        {
            gunery.fireByWeaponGourp(1);
            World.Frames(1);
        }
        Ether.DualityShip.HighEnergyCrystalBullet crystal = gunery.m_CurrentBullet;
        Assert.Equal(gunery.m_ChargePoint.transform.position, crystal.transform.position);
        Assert.False(crystal.m_IsEmit);
        Assert.InRange(crystal.Energy, 328, 330);
        Assert.InRange(gunery.m_ShipStruct.Electric, 175, 177);

        World.Frames(31);
        Assert.Null(gunery.m_CurrentBullet);
        Assert.True(crystal.m_IsEmit);
        Assert.True(crystal.transform.position.y > 0);
        Assert.True(gunery.GetComponent<Rigidbody2D>().velocity.y < 0);
        Assert.True(sepia.GetComponent<Rigidbody2D>().velocity.y > 0);

        World.Frames(240);
        Assert.False(fog);
    }

    [Fact]
    public void OutPostFiresWheneverItsSlotIsCooled()
    {
        World.Reset();
        World.Load();
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        OutPost post = World.Ship<OutPost>(InfluenceMG.INFLUENCE_FOLK, Vector3.zero, Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN);
        post.m_AutoFire = true;
        post.m_ShotCoolingMutiple = 2;
        int shots = 0;
        post.m_WeaponSlots[0].OnFireCallback = () => shots++;

        World.Frames(180);
        Assert.Equal(2, post.ShotVelocityMultiply);
        Assert.InRange(shots, 9, 10);
        post.m_AutoFire = false;
        World.Frames(60);
        Assert.InRange(shots, 9, 10);
    }

    [Fact]
    public void SpeedPanelPushesAShipAlongItsFacing()
    {
        World.Reset();
        World.Load();
        AddSpeedPanel panel = World.Add<AddSpeedPanel>("AddSpeedPanel");
        Ship ship = World.Ship<Ship>(InfluenceMG.INFLUENCE_OTHER, Vector3.zero);
        ship.transform.rotation = Quaternion.Euler(0, 0, 90);
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<CircleCollider2D>();

        panel.gameObject.SendMessage("OnTriggerEnter2D", rock.GetComponent<Collider2D>());
        panel.gameObject.SendMessage("OnTriggerEnter2D", ship.GetComponent<Collider2D>());
        World.Frames(1);

        Vector2 velocity = ship.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(-10 * World.FRAME, velocity.x, 4);
        Assert.Equal(0, velocity.y, 4);
    }
}
