/*
 * Tests the touch controls of a fight scene: the move stick, the aim stick, easy operation mode
 * with its lock button, the rotation slider and the free camera. Cockpit builds the camera,
 * Control and the Android panel inside World.Load and keeps them in static fields. Board places
 * the player's selected ship and hands it to Control. Touch fakes a held finger through
 * EngineHost. Each test resets the world, builds once, steps frames and checks the ship's pose,
 * the camera and which arrows are lit.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The fight scene's controls: the main camera, Control, and the Android panel with the move stick
// (left half), the aiming stick (right half), the lock button and the rotation slider.
static class Cockpit
{
    /// <summary>
    /// These static fields are shared by all tests and set again on each Build, so a test must call
    /// World.Reset and Build before using them.
    /// </summary>
    public static Control Control;
    public static AndroidControlePanel Panel;
    public static RotWidget Rot;
    public static OprationWidget Stick => Panel.m_MoveWidget;

    public static void Build()
    {
        // The tag lets Camera.main find this camera. It starts at z -10, which is where the free
        // camera test expects it to end up.
        World.Add<Camera>("Main Camera", c => c.gameObject.tag = "MainCamera").transform.position = new Vector3(0, 0, -10);
        Control = World.Add<Control>("Control");
        // The move stick sits at x 200 and the aim stick at x 1080, both at y 200, one on the left
        // side of the screen and one on the right.
        OprationWidget move = Joystick(OprationWidget.Align.ALIGN_LEFT, 200);
        OprationWidget aim = Joystick(OprationWidget.Align.ALIGN_RIGHT, 1080);
        Panel = World.Add<AndroidControlePanel>("AndroidControle", p =>
        {
            p.m_MoveWidget = move;
            p.m_RotationWidget = aim;
            move.transform.SetParent(p.transform, false);
            aim.transform.SetParent(p.transform, false);
            // The lock button starts inactive; switching to easy operation shows it.
            p.m_LockB = Prefabs.AddChild(p.gameObject, "LockB", false);
            p.m_Controle = Control;
        }, GameObject.FindGameObjectWithTag("Canvas"));
        // Control holds the panel's object as well, so Control and the panel reference each other.
        Control.m_AndroidControlePanel = Panel.gameObject;
        Rot = World.Add<RotWidget>("RotWidget", r =>
        {
            r.m_Slider = r.gameObject.AddComponent<Slider>();
            // The slider runs from -1 to 1, because maxValue defaults to 1.
            r.m_Slider.minValue = -1;
            r.m_AndroidPanel = Panel;
        }, Panel.gameObject);
    }

    private static OprationWidget Joystick(OprationWidget.Align align, float x)
    {
        return World.Add<OprationWidget>(align.ToString(), w =>
        {
            w.m_Align = align;
            w.m_OutB = Prefabs.AddChild(w.gameObject, "OutB", true);
            w.m_OutB.transform.position = new Vector3(x, 200, 0);
            w.m_InB = Prefabs.AddChild(w.m_OutB, "InB", true);
            // The knob is 120 by 120; tests push it 50 or 60 units, up to half that width, from
            // the centre.
            w.m_InB.AddComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
            w.m_ArrowUp = Prefabs.AddChild(w.gameObject, "U", true);
            w.m_ArrowDown = Prefabs.AddChild(w.gameObject, "D", true);
            w.m_ArrowLeft = Prefabs.AddChild(w.gameObject, "L", true);
            w.m_ArrowRight = Prefabs.AddChild(w.gameObject, "R", true);
        });
    }

    // Places the player's ship as Level.Start does.
    public static Ship Board(float angle = 0)
    {
        // Places the ship at the origin, turned by angle about z.
        Control.ControlShp = Player.Instance.placeSelectShip(Vector3.zero, Quaternion.Euler(0, 0, angle));
        return Control.ControlShp;
    }

    // A finger held on the stick at this offset from its centre.
    public static void Touch(OprationWidget stick, float x, float y)
    {
        // The stick's centre is its OutB position, so the touch lands at that centre plus the
        // offset.
        Vector3 centre = stick.m_OutB.transform.position;
        EngineHost.SetTouches(new Touch { position = new Vector2(centre.x + x, centre.y + y) });
        // The event data is null; the only position given is the touch set through EngineHost just
        // above.
        stick.OnInBDown(null);
    }

    public static string Lit(OprationWidget s)
    {
        // Lists the lit arrows in U, D, L, R order; "" means none is lit and "UDLR" means all four
        // are.
        return (s.m_ArrowUp.activeSelf ? "U" : "") + (s.m_ArrowDown.activeSelf ? "D" : "")
            + (s.m_ArrowLeft.activeSelf ? "L" : "") + (s.m_ArrowRight.activeSelf ? "R" : "");
    }
}

public class ControlTests
{
    [Fact]
    public void MoveStickPushesTheShipForwardAndLightsTheUpArrow()
    {
        World.Reset();
        World.Load(Cockpit.Build);
        Ship ship = Cockpit.Board();

        // A push of 60 straight up moves an unturned ship toward +y, along its nose.
        Cockpit.Touch(Cockpit.Stick, 0, 60);
        World.Frames(30);

        Assert.True(ship.transform.position.y > 0.5f);
        Assert.Equal(0, ship.transform.position.x, 3);
        Assert.Equal("U", Cockpit.Lit(Cockpit.Stick));
        // The camera follows the ship and stays within 0.1 of it in y.
        Assert.True(Mathf.Abs(ship.transform.position.y - Camera.main.transform.position.y) < 0.1f);
    }

    [Fact]
    public void EasyOperationSwapsTheWidgetsAndTurnsTheShipTowardTheStick()
    {
        World.Reset();
        World.Load(Cockpit.Build);
        Ship ship = Cockpit.Board();
        Assert.True(Cockpit.Panel.m_RotationWidget.gameObject.activeSelf);
        Assert.False(Cockpit.Panel.m_LockB.activeSelf);

        // This first switch turns on easy operation: the aim stick is hidden and the lock button
        // shown.
        Cockpit.Panel.SwitchOperationMode();
        Assert.False(Cockpit.Panel.m_RotationWidget.gameObject.activeSelf);
        Assert.True(Cockpit.Panel.m_LockB.activeSelf);

        Cockpit.Touch(Cockpit.Stick, 60, 0);
        Cockpit.Panel.LockMove();
        World.Frames(30);
        // Pushing right turns the ship toward 270 degrees. After 30 frames it is halfway there at
        // 315, and while the ship is locked its velocity stays zero.
        Assert.Equal(315, ship.transform.eulerAngles.z, 1);
        Assert.Equal(Vector2.zero, ship.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal("R", Cockpit.Lit(Cockpit.Stick));

        Cockpit.Panel.UnLockMove();
        World.Frames(60);
        // Once unlocked, 60 more frames finish the turn to 270, and the ship moves toward +x.
        Assert.Equal(270, ship.transform.eulerAngles.z, 1);
        Assert.True(ship.transform.position.x > 0.5f);
        Assert.True(Vector3.Angle(Vector3.right, ship.m_WeaponSlots[0].CurrentWeaponDirection) < 0.5f);

        Cockpit.Panel.SwitchOperationMode();
        // The second switch clears m_EasyOperation on Player and restores the aim stick.
        Assert.False(Player.Instance.m_EasyOperation);
        Assert.True(Cockpit.Panel.m_RotationWidget.gameObject.activeSelf);
        Assert.False(Cockpit.Panel.m_LockB.activeSelf);
    }

    [Fact]
    public void AimStickTurnsTheWeaponsAndAutoFireShootsGroupOneOnly()
    {
        World.Reset();
        // Registers a bullet template so weapons can spawn Bullet at that path.
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        World.Load(Cockpit.Build);
        Ship ship = Cockpit.Board();
        ship.m_WeaponSlots[1].m_FireLicense = true;
        // Slot 1 may fire but is in group 2, so auto fire is expected to leave it silent.
        ship.m_WeaponSlots[1].WeaponGroup = 2;

        Cockpit.Touch(Cockpit.Panel.m_RotationWidget, -60, 0);
        World.Frames(30);
        // Aiming left turns the weapon but not the ship. It is 60 degrees from up after 30 frames,
        // about 2 degrees a frame, and it reaches the full 90 degrees by frame 90.
        Assert.Equal(60, Vector3.Angle(Vector3.up, ship.m_WeaponSlots[0].CurrentWeaponDirection), 0);
        Assert.Equal(0, ship.transform.eulerAngles.z, 3);
        World.Frames(60);
        Assert.True(Vector3.Angle(Vector3.left, ship.m_WeaponSlots[0].CurrentWeaponDirection) < 0.5f);

        int[] shots = new int[2];
        ship.m_WeaponSlots[0].OnFireCallback = () => shots[0]++;
        ship.m_WeaponSlots[1].OnFireCallback = () => shots[1]++;
        Cockpit.Panel.SetAutoFire(true);
        World.Frames(60);
        // Slot 0 fires 5 to 7 times in 60 frames.
        Assert.InRange(shots[0], 5, 7);
        Assert.Equal(0, shots[1]);
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.FlyDirection.x < -0.9f);
    }

    [Fact]
    public void RotationSliderTurnsTheShipWhileHeldAndTheSideStickStrafesAlongIt()
    {
        World.Reset();
        World.Load(Cockpit.Build);
        Ship ship = Cockpit.Board();

        Cockpit.Rot.OnPointerDown(null);
        Cockpit.Rot.m_Slider.value = -0.5f;
        World.Frames(120);
        // Holding the slider at -0.5 turns the ship to 90 degrees over 120 frames.
        Assert.Equal(90, ship.transform.eulerAngles.z, 1);
        Cockpit.Rot.OnPointerUp(null);
        World.Frames(60);
        // Releasing the slider puts it back to 0, and the ship keeps the angle it reached.
        Assert.Equal(0, Cockpit.Rot.m_Slider.value);
        Assert.Equal(90, ship.transform.eulerAngles.z, 1);

        // The ship now faces 90 degrees, so its right side points at world +y. A push mostly to
        // the right lights R and strafes the ship up, with no change in x.
        Cockpit.Touch(Cockpit.Stick, 50, -10);
        World.Frames(30);
        Assert.Equal("R", Cockpit.Lit(Cockpit.Stick));
        Assert.True(ship.transform.position.y > 0.5f);
        Assert.Equal(0, ship.transform.position.x, 3);
        Cockpit.Stick.OnInBUp(null);
        // Releasing the stick lights all four arrows.
        Assert.Equal("UDLR", Cockpit.Lit(Cockpit.Stick));
    }

    [Fact]
    public void FreeCameraPansTheCameraAndLeavesTheShip()
    {
        World.Reset();
        World.Load(Cockpit.Build);
        Ship ship = Cockpit.Board();

        Cockpit.Panel.SetFreeCamera(true);
        Cockpit.Touch(Cockpit.Stick, -60, 0);
        World.Frames(60);
        Assert.Equal("U", Cockpit.Lit(Cockpit.Stick));
        // In free camera mode the stick pans the camera to x -10 over 60 frames while the ship
        // stays at the origin.
        Assert.Equal(-10, Camera.main.transform.position.x, 1);
        Assert.Equal(Vector3.zero, ship.transform.position);

        Cockpit.Stick.OnInBUp(null);
        Cockpit.Panel.SetFreeCamera(false);
        World.Frames(1);
        // With free camera off, one frame brings the camera back over the ship at its starting z.
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
    }
}
