/*
 * Checks HUD widgets against live game state: skill and weapon slot cooling masks, drone markers
 * on a slot icon, a screen tag bound to an object, a target trigger label and a sound player that
 * picks a clip. Hud builds the shared pieces: an inactive WeaponSlotIcon with its child objects, a
 * reader for a mask's height, and one-second AudioSources. Each test resets the world and adds the
 * widget with its fields wired. It then advances frames and reads the result.
 */
using Ether.DualityShip;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class Hud
{
    // The weapon slot icon prefab (100 high), built inactive.
    public static WeaponSlotIcon SlotIcon()
    {
        GameObject go = new GameObject("WeaponSlotIcon");
        // Kept inactive so the icon's components do not wake before the fields below are set;
        // callers activate it once Slot can be assigned.
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        WeaponSlotIcon icon = go.AddComponent<WeaponSlotIcon>();
        icon.Perview = Prefabs.AddChild(go, "Perview", true).AddComponent<Image>();
        icon.CoolingMask = Prefabs.AddChild(go, "CoolingMask", true);
        icon.CoolingMask.AddComponent<RectTransform>();
        icon.UAVNIconPerfab = new GameObject("UAVNIcon");
        icon.UAVNIconListParentObj = Prefabs.AddChild(go, "UAVNIconList", true);
        return icon;
    }

    public static float MaskHeight(GameObject mask)
    {
        return mask.GetComponent<RectTransform>().sizeDelta.y;
    }

    public static AudioSource Sound(string name)
    {
        AudioSource source = new GameObject(name).AddComponent<AudioSource>();
        // 1000 samples at 1000 Hz make a one-second clip, which lets a test see it start and then
        // stop within 60 frames.
        source.clip = AudioClip.Create(name, 1000, 1, 1000, false);
        return source;
    }
}

public class HudTests
{
    [Fact]
    public void SkillIconMaskFollowsTheCoolingAndChimesOnceWhenReady()
    {
        World.Reset();
        World.Load(Cockpit.Build);
        Ship ship = Cockpit.Board();
        SkillIcon icon = World.Add<SkillIcon>("SkillIcon", i =>
        {
            i.gameObject.AddComponent<RectTransform>();
            i.CoolingMask = Prefabs.AddChild(i.gameObject, "CoolingMask", true);
            i.CoolingMask.AddComponent<RectTransform>();
            i.m_CoolCompleteAudio = Hud.Sound("Ready");
            i.m_Controle = Cockpit.Control;
        });
        World.Frames(1);
        // With no skill cooling, the mask has zero height.
        Assert.Equal(0, Hud.MaskHeight(icon.CoolingMask));

        // After launching the skill and 240 frames the mask is 60 high and the ready sound is
        // silent. After 361 more frames it is back to 0 and the chime is playing, and it stops
        // within the next 60 frames.
        Assert.True(ship.LaunchSkill());
        World.Frames(240);
        Assert.Equal(60, Hud.MaskHeight(icon.CoolingMask), 0);
        Assert.False(icon.m_CoolCompleteAudio.isPlaying);

        World.Frames(361);
        Assert.Equal(0, Hud.MaskHeight(icon.CoolingMask));
        Assert.True(icon.m_CoolCompleteAudio.isPlaying);
        World.Frames(60);
        Assert.False(icon.m_CoolCompleteAudio.isPlaying);
    }

    [Fact]
    public void WeaponSlotIconMasksTheCoolingAndMarksTheDrones()
    {
        World.Reset();
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        GameObject drone = World.RegisterFlyItem<UAVFunction>("Perfabs/Bullet/UAV/Saber");
        drone.GetComponent<UAVFunction>().m_SlotOfUVA = Prefabs.AddSlot(drone, "Slot", true);
        World.Load();
        Ship ship = World.Ship<Ship>(InfluenceMG.INFLUENCE_PLAYER, Vector3.zero,
            Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN, Item.ItemsType.WEAPON_MIDDLE_UAV_SABER);
        WeaponSlotIcon gun = Hud.SlotIcon();
        WeaponSlotIcon saber = Hud.SlotIcon();
        gun.gameObject.SetActive(true);
        saber.gameObject.SetActive(true);
        gun.Slot = ship.m_WeaponSlots[0];
        saber.Slot = ship.m_WeaponSlots[1];
        // Assigning Slot twice must still leave nine drone icons, not eighteen.
        saber.Slot = ship.m_WeaponSlots[1];
        World.Frames(1);
        // One frame in, the gun mask is 100 minus a ninth of 100, about 88.89. Nine frames later
        // it is 0, and firing group 1 starts it again.
        Assert.Equal(100 - 100 / 9f, Hud.MaskHeight(gun.CoolingMask), 2);
        Assert.Equal(9, saber.UAVNIconListParentObj.transform.childCount);
        // Two of the nine drone icons are lit at first; once a launched drone is blown up, one is
        // lit.
        Assert.Equal(2, Lit(saber));

        World.Frames(9);
        Assert.Equal(0, Hud.MaskHeight(gun.CoolingMask));
        ship.fireByWeaponGourp(1);
        World.Frames(1);
        Assert.Equal(100 - 100 / 9f, Hud.MaskHeight(gun.CoolingMask), 2);

        World.Frames(600);
        ship.fireByWeaponGourp(1);
        World.Frames(1);
        UAVFunction launched = Object.FindObjectOfType<UAVFunction>();
        Assert.NotNull(launched);
        launched.Boom(1000, Weapon.DamageType.TYPE_KINETIC);
        World.Frames(1);
        Assert.Equal(1, Lit(saber));
    }

    private static int Lit(WeaponSlotIcon icon)
    {
        int lit = 0;
        for (int i = 0; i < icon.UAVNIconListParentObj.transform.childCount; i++)
        {
            lit += icon.UAVNIconListParentObj.transform.GetChild(i).gameObject.activeSelf ? 1 : 0;
        }
        return lit;
    }

    [Fact]
    public void TagFollowsItsObjectOnScreenAndHidesWhenItIsGone()
    {
        World.Reset();
        World.Load(Cockpit.Build);
        Cockpit.Board();
        GameObject beacon = new GameObject("Beacon");
        beacon.transform.position = new Vector3(1, 2, 0);
        Tag tag = World.Add<Tag>("Tag", t =>
        {
            t.gameObject.AddComponent<RectTransform>();
            t.m_BindObj = beacon;
            t.m_Icon = ExamRoom.Ui<Image>("Icon");
            t.m_DistanceL = ExamRoom.Ui<Text>("DistanceL");
        });
        World.Frames(1);
        // The beacon at (1, 2) lands at anchored position (702, 494). Its distance label reads
        // 2.24, which is the square root of 1² + 2², its distance from the origin.
        Assert.Equal(new Vector2(702, 494), tag.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal("距离：2.24km", tag.m_DistanceL.text);

        Object.Destroy(beacon);
        World.Frames(2);
        // Two frames after the beacon is destroyed, the icon is hidden.
        Assert.False(tag.m_Icon.gameObject.activeSelf);
    }

    [Fact]
    public void TargetTriggerTurnsRedOnceTheTargetIsDestroyed()
    {
        World.Reset();
        World.Load();
        GameObject target = new GameObject("Target");
        TargetTrigger trigger = World.Add<TargetTrigger>("Trigger", t =>
        {
            t.m_Text = ExamRoom.Ui<Text>("Label");
            t.m_CheckTarget = target;
        });
        World.Frames(2);
        // The label stays white while the target exists and turns pure red two frames after it is
        // destroyed.
        Assert.Equal(Color.white, trigger.m_Text.color);

        Object.Destroy(target);
        World.Frames(2);
        Assert.Equal(new Color(1, 0, 0, 1), trigger.m_Text.color);
    }

    [Fact]
    public void SoundsPlayerPlaysOneOfItsClipsOnWake()
    {
        World.Reset();
        World.Load();
        SoundsPlayer player = World.Add<SoundsPlayer>("Sounds", p =>
        {
            p.WakePlay = true;
            p.m_Audios.Add(Hud.Sound("A"));
            p.m_Audios.Add(Hud.Sound("B"));
        });
        World.Frames(1);
        // With WakePlay set, exactly one of the two clips is playing after the first frame.
        Assert.Single(player.m_Audios, a => a.isPlaying);
    }
}
