/*
 * Exercises ship skills and related ship behaviour in the simulated world driven by World.Reset,
 * World.Load and World.Frames. Each test resets the world first and builds ships either inside the
 * Load callback or afterwards through World.Ship. It then steps a fixed number of frames and
 * checks speed multipliers, weapon-slot fire licences, structure and electric values and UI sizes.
 * The helpers at the top create a First from its prefab, attach named child components that skills
 * reference, and place INFLUENCE_OTHER ships along the x axis so several can share one scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShipSkillTests
{
    /// <summary>
    /// Instantiates the First prefab and sets its influence and position before returning it, so
    /// each caller chooses the ship's faction and placement.
    /// </summary>
    static First NewFirst(string influence, Vector3 position)
    {
        First first = Object.Instantiate(Resources.Load<GameObject>(Prefabs.FIRST)).GetComponent<First>();
        first.m_ShipStruct.m_Influence = influence;
        first.transform.position = position;
        return first;
    }

    /// <summary>
    /// Adds a child object named name under the ship and returns a new component of type T on it,
    /// supplying the effect and audio references that skills use.
    /// </summary>
    static T Part<T>(Ship ship, string name) where T : Component
    {
        return Prefabs.AddChild(ship.gameObject, name, true).AddComponent<T>();
    }

    /// <summary>
    /// Spawns a ship of type T for INFLUENCE_OTHER at (x, 0, 0); the tests space these ships 10
    /// units apart.
    /// </summary>
    static T Other<T>(float x) where T : Ship => World.Ship<T>(InfluenceMG.INFLUENCE_OTHER, new Vector3(x, 0, 0));

    [Fact]
    public void SkillIconMasksTheCooldownOfTheControlledShipsSkill()
    {
        World.Reset();
        First ship = null;
        Control control = null;
        SkillIcon icon = null;
        // The ship, Control and SkillIcon are built inside the Load callback so they exist when
        // the scene starts, and the icon is wired to the control through m_Controle before any
        // frame runs.
        World.Load(() =>
        {
            ship = NewFirst(InfluenceMG.INFLUENCE_PLAYER, Vector3.zero);
            control = World.Add<Control>("Control", c => c.ControlShp = ship);
            icon = World.Add<SkillIcon>("SkillIcon", s =>
            {
                // The icon's height of 100 sets the scale for the mask checks below, so half the
                // cooldown shows as a mask about 50 high.
                s.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(40, 100);
                s.CoolingMask = World.Add<Image>("CoolingMask", null, s.gameObject).gameObject;
                s.m_CoolCompleteAudio = s.gameObject.AddComponent<AudioSource>();
                // A short generated clip gives the cool-complete audio something to play, so
                // isPlaying can be checked when the cooldown ends.
                s.m_CoolCompleteAudio.clip = AudioClip.Create("Ready", 1000, 1, 1000, false);
                s.m_Controle = control;
            });
        });
        RectTransform mask = icon.CoolingMask.GetComponent<RectTransform>();
        // Before any skill is used, the mask has zero height.
        Assert.Equal(0, mask.sizeDelta.y);

        // The skill button: a disabled control launches nothing.
        control.enabled = false;
        control.LaunchSkill();
        // The velocity multiple stays at 1 while the control is disabled, which shows that the
        // launch was ignored.
        Assert.Equal(1, ship.VelocityMutiple, 3);
        control.enabled = true;
        control.LaunchSkill();
        // A second launch while the skill is active is refused, and the 2.3× boost, the extra
        // engine and the left additional slot's licence all stay on.
        Assert.False(ship.LaunchSkill());
        Assert.Equal(2.3f, ship.VelocityMutiple, 3);
        Assert.True(ship.AdditionalEngine1.activeSelf && ship.m_AdditionalWeaponSlotLeft.GetComponent<WeaponSlot>().m_FireLicense);

        // At 300 frames the mask is near 50 of 100, so the cooldown lasts about 600 frames, and
        // the ready sound has not played yet.
        World.Frames(300);
        Assert.InRange(mask.sizeDelta.y, 49, 51);
        Assert.False(icon.m_CoolCompleteAudio.isPlaying);
        // At 600 frames in total the mask is back to zero and the ready sound is playing.
        World.Frames(300);
        Assert.Equal(0, mask.sizeDelta.y);
        Assert.True(icon.m_CoolCompleteAudio.isPlaying);

        // By 840 frames the skill's effects have been undone: speed is back to 1, the extra engine
        // is hidden and the slot's fire licence is withdrawn.
        World.Frames(240);
        Assert.Equal(1, ship.VelocityMutiple, 3);
        Assert.False(ship.AdditionalEngine1.activeSelf || ship.m_AdditionalWeaponSlotLeft.GetComponent<WeaponSlot>().m_FireLicense);
    }

    [Fact]
    public void UnguidedShipChasesFightsInRangeAndRetreatsWhenWorn()
    {
        World.Reset();
        // Registers the bullet prefab path so the enemy's weapon has shots to spawn.
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        Control control = null;
        First enemy = null;
        World.Load(() =>
        {
            // The Control is added without a ship; the player's first ship is assigned to it after
            // loading.
            control = World.Add<Control>("Control");
            enemy = NewFirst(InfluenceMG.INFLUENCE_FOLK, new Vector3(0, 20, 0));
        });
        // The enemy First is given no controller, so it chases and fires on its own; its target is
        // the player's first ship.
        Ship target = control.ControlShp = Player.Instance.m_Ships[0];
        float Distance() => Vector3.Distance(enemy.transform.position, target.transform.position);
        float shotDistance = -1;
        // The fire callback records the distance at the moment of a shot; -1 means no shot has
        // happened yet.
        enemy.m_WeaponSlots[0].OnFireCallback = () => shotDistance = Distance();

        // This uncontrolled ship starts boosted at 2.3×, while the controlled ship in the previous
        // test stays at 1 until its skill runs.
        Assert.Equal(2.3f, enemy.VelocityMutiple, 3);
        // Steps at most 600 frames and stops at the first shot, which must be fired from within 3
        // units and aimed at the player's ship.
        for (int i = 0; i < 600 && shotDistance < 0; i++)
        {
            World.Frames(1);
        }
        Assert.InRange(shotDistance, 0, 3);
        Assert.Same(target.gameObject, enemy.m_WeaponSlots[0].Target);

        // Once structure drops to 20, the ship must move away and be more than 8 units off after
        // 240 frames.
        enemy.m_ShipStruct.StructurePoint = 20;
        World.Frames(240);
        Assert.True(Distance() > 8);
    }

    [Fact]
    public void SkillsChangeTheShipPayTheirCostAndUndoItWhenTheyEnd()
    {
        World.Reset();
        World.Load();
        // Each skill ship gets the effect, audio or slot references its skill touches; Byte and
        // IntenseFall share one Rage particle system and one audio source.
        Byte byteShip = Other<Byte>(0);
        byteShip.m_Rage = Part<ParticleSystem>(byteShip, "Rage");
        byteShip.m_RageAudio = Part<AudioSource>(byteShip, "RageAudio");
        IntenseFall fall = Other<IntenseFall>(10);
        fall.m_Rage = byteShip.m_Rage;
        fall.m_RageAudio = byteShip.m_RageAudio;
        Rider rider = Other<Rider>(20);
        rider.m_AddtionalFireTell = byteShip.m_Rage;
        Cat cat = Other<Cat>(30);
        cat.m_BigBaby = Prefabs.AddSlot(cat.gameObject, "BigBaby", false).gameObject;
        Tank tank = Other<Tank>(40);
        // All three Tank bullet prefabs point at one registered test bullet, so the bullets can be
        // counted by one type.
        tank.m_Bullet1Perfab = tank.m_Bullet2Perfab = tank.m_Bullet3Perfab = World.RegisterFlyItem<Bullet>("Test/Bullet");
        HighEnergyCrystalGunery gunery = Other<HighEnergyCrystalGunery>(50);
        gunery.m_HighEnergyCrystalBullet = BattleTests.Prefab<Ether.DualityShip.HighEnergyCrystalBullet>("Test/Crystal", null);
        gunery.m_ChargePoint = Prefabs.AddChild(gunery.gameObject, "ChargePoint", true);
        // One frame lets every ship run its start-up before any skill is launched.
        World.Frames(1);

        // Tank's skill first fails with exactly one message because its structure is too low;
        // after structure is raised to 400, every listed skill succeeds.
        Assert.False(tank.LaunchSkill());
        Assert.Equal("能量或结构值不足。", World.Messages.Single());
        tank.m_ShipStruct.StructurePoint = 400;
        Assert.All(new Ship[] { byteShip, fall, rider, cat, tank }, s => Assert.True(s.LaunchSkill()));
        // The launches leave 20 bullets in the scene, and Tank's cost shows as structure going
        // from 400 to 250 with electric at 300.
        Assert.Equal(20, Object.FindObjectsOfType<Bullet>().Length);
        Assert.Equal(250, tank.m_ShipStruct.StructurePoint);
        Assert.Equal(300, tank.m_ShipStruct.Electric);
        Assert.Equal(1.65f, byteShip.ShotVelocityMutiple, 3);
        Assert.Equal(2, fall.ShotVelocityMutiple, 3);
        Assert.Equal(0.2f, cat.SideMoveMutiple, 3);
        Assert.True(cat.m_BigBaby.GetComponent<WeaponSlot>().m_FireLicense);

        // Thirty frames of firing group 1 charge the gunery's crystal at its charge point, and
        // rider.moveBack is called after each frame.
        for (int i = 0; i < 30; i++)
        {
            gunery.fireByWeaponGourp(1);
            World.Frames(1);
            rider.moveBack();
        }
        Ether.DualityShip.HighEnergyCrystalBullet crystal = gunery.m_CurrentBullet;
        Assert.Equal(gunery.m_ChargePoint.transform.position, crystal.transform.position);
        // After 30 charging frames the crystal holds about 329 energy and the ship's electric has
        // fallen to about 176.
        Assert.InRange(crystal.Energy, 328, 330);
        Assert.InRange(gunery.m_ShipStruct.Electric, 175, 177);
        // Byte's velocity multiple is still exactly 1 because its skill boosts shot speed only;
        // Rider's skill gives 5.3× speed, and its y velocity stays positive even while moving
        // back.
        Assert.Equal(1, byteShip.VelocityMutiple);
        Assert.Equal(5.3f, rider.VelocityMutiple, 3);
        Assert.True(rider.GetComponent<Rigidbody2D>().velocity.y > 0);

        // After 210 frames without a fire call, the crystal has been emitted upward and the gunery
        // is moving downward.
        World.Frames(210);
        Assert.True(crystal.m_IsEmit && crystal.transform.position.y > 0);
        Assert.True(gunery.GetComponent<Rigidbody2D>().velocity.y < 0);
        // IntenseFall's shot boost has ended and it cannot fire; 180 frames later its licence
        // returns, and Rider's and Byte's multipliers are back to 1.
        Assert.Equal(1, fall.ShotVelocityMutiple, 3);
        Assert.False(fall.m_FireLicense);
        World.Frames(180);
        Assert.True(fall.m_FireLicense);
        Assert.Equal(1, rider.VelocityMutiple, 3);
        Assert.Equal(1, rider.RotationMutiple, 3);
        Assert.Equal(1, byteShip.ShotVelocityMutiple);

        // After 240 more frames Cat's skill is launched again, which returns side move and
        // rotation to 1; 70 frames later BigBaby's slot loses its licence.
        World.Frames(240);
        Assert.True(cat.LaunchSkill());
        Assert.Equal(1, cat.SideMoveMutiple, 3);
        Assert.Equal(1, cat.RotationMutiple, 3);
        World.Frames(70);
        Assert.False(cat.m_BigBaby.GetComponent<WeaponSlot>().m_FireLicense);
    }

    [Fact]
    public void OutPostFiresWheneverItsSlotIsCooled()
    {
        World.Reset();
        World.Load();
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        // Creates a folk OutPost armed with a light machine gun and enables auto fire;
        // m_ShotCoolingMutiple is set to 2 before shots are counted.
        OutPost post = World.Ship<OutPost>(InfluenceMG.INFLUENCE_FOLK, Vector3.zero, Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN);
        post.m_AutoFire = true;
        post.m_ShotCoolingMutiple = 2;
        int shots = 0;
        post.m_WeaponSlots[0].OnFireCallback = () => shots++;

        // In 180 frames it fires 9 or 10 times, and once m_AutoFire is off, 60 more frames add no
        // shot.
        World.Frames(180);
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
        Ship ship = Other<Ship>(0);
        ship.transform.rotation = Quaternion.Euler(0, 0, 90);
        GameObject rock = new GameObject("Rock");

        // The rock has a collider but no ship, so the panel must ignore it without error; the
        // second trigger call passes the ship's collider.
        panel.gameObject.SendMessage("OnTriggerEnter2D", rock.AddComponent<CircleCollider2D>());
        panel.gameObject.SendMessage("OnTriggerEnter2D", ship.GetComponent<Collider2D>());
        World.Frames(1);

        Vector2 velocity = ship.GetComponent<Rigidbody2D>().velocity;
        // The ship is rotated 90° about z, so after one frame the push shows up as a velocity of
        // -10 × World.FRAME on x and zero on y.
        Assert.Equal(-10 * World.FRAME, velocity.x, 4);
        Assert.Equal(0, velocity.y, 4);
    }
}
