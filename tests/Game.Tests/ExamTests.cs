/*
 * Drives the three driving-licence exams (move, shot and real fight) in a hand-built exam scene
 * and checks how each grades, saves and loses. ExamRoom assembles the scene on top of
 * Cockpit.Build, wiring every label, button and sound field to fresh objects: one AudioSource
 * serves all sounds and one Text serves both labels. A per-exam setup then adds that exam's own
 * fields. Each test calls World.Reset, builds inside World.Load, calls OnStart and advances
 * frames. Grades are read both from Player.Instance.DriveLicenseState and from the saved Player
 * file through SavedGrade.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// An exam scene as its file holds it: the controls, the exam with its sounds, labels, fight and
/// result panels; the move exam adds its field and destination.
/// </summary>
static class ExamRoom
{
    /// <summary>
    /// The setup callback runs last inside the exam's World.Add callback, so it sees every shared
    /// field already set and can add the exam-specific ones before the exam wakes.
    /// </summary>
    public static T Build<T>(Action<T> setup) where T : Examination
    {
        Cockpit.Build();
        return World.Add<T>("Examination", e =>
        {
            e.m_Control = Cockpit.Control;
            e.BornPoint = new GameObject("BornPoint");
            e.WarningTex = Ui<Image>("WarningTex");
            e.MoneyL = e.m_TimeCountL = Ui<Text>("Label");
            e.SucceedB = Ui<Button>("SucceedB");
            e.LoseB = Ui<Button>("LoseB");
            // Both result buttons start hidden, because AssertLost and the success checks read
            // their activeSelf.
            e.SucceedB.gameObject.SetActive(false);
            e.LoseB.gameObject.SetActive(false);
            e.BackupListener = Ui<AudioListener>("BackupListener");
            // The backup listener starts disabled; the shot test expects losing the player's ship
            // to enable it.
            e.BackupListener.enabled = false;
            e.WarningSound = e.m_StartSound = e.m_WarningSound = e.m_StopSound = Ui<AudioSource>("Sound");
            e.m_SucceedSound = e.m_BigSucceedSound = e.m_Tick = e.WarningSound;
            e.m_TimeBigSucceedMax = 1;
            e.m_DriveLevel = Driver.DriveLevel.LEVEL_D;
            e.ShutPanel = World.Add<LevelShutPanel>("ShutPanel", p =>
            {
                p.SucceedL = p.SucceedDescriptionL = Ui<Text>("SucceedL");
                p.LoseL = p.LoseDescriptionL = Ui<Text>("LoseL");
                p.SopilsOfWarGrad = new GameObject("Grad");
                p.ItemPerviewPerfab = Ui<ItemPerviewIcon>("ItemPerview");
                p.ItemPerviewPerfab.ItemName = p.ItemPerviewPerfab.gameObject.AddComponent<Text>();
                p.ItemPerviewPerfab.ItemPerview = Ui<Image>("Perview");
                // Registering the preview icon under this path lets the engine host instantiate it
                // when the result panel lists items.
                EngineHost.RegisterPrefab("Test/ItemPerview", p.ItemPerviewPerfab);
            });
            e.FightPanel = World.Add<FightPanel>("FightPanel", f =>
            {
                f.m_Group1 = new GameObject("Group1");
                f.m_Group2 = new GameObject("Group2");
                f.m_Group3 = new GameObject("Group3");
                f.m_Group4 = new GameObject("Group4");
                f.m_MotherShipUI = new GameObject("MotherShipUI");
                f.m_WeaponSlotIconPerfab = Hud.SlotIcon().gameObject;
                EngineHost.RegisterPrefab("Test/WeaponSlotIcon", f.m_WeaponSlotIconPerfab);
            });
            setup(e);
        });
    }

    /// <summary>
    /// The field and destination both point back at the exam through m_Boss, which is how
    /// collisions on the field and the destination trigger reach it. The field is also the exam's
    /// TargetObj.
    /// </summary>
    public static ExaminationMove Move(float timeMax = 30)
    {
        return Build<ExaminationMove>(e =>
        {
            e.m_TimeMax = timeMax;
            e.m_CollisionCountL = Ui<Text>("CollisionCountL");
            e.m_ProtectedObject = new GameObject("Protected");
            e.m_ExaminationPlace = World.Add<ExaminationMoveField>("Field", f => f.m_Boss = e).gameObject;
            e.m_Destination = World.Add<ExaminationMoveDestination>("Destination", d => d.m_Boss = e).gameObject;
            e.TargetObj = e.m_ExaminationPlace;
        });
    }

    // The target: a hostile ship 20 ahead, or a plain object.
    public static T Fight<T>(float timeMax, bool targetShip = true) where T : Examination
    {
        return Build<T>(e =>
        {
            e.m_TimeMax = timeMax;
            // A ship target can be finished off with DestroyShip; the plain object is used when a
            // test destroys the player's ship instead.
            e.TargetObj = targetShip ? World.Ship<Ship>(InfluenceMG.INFLUENCE_FIRE_STAR, new Vector3(0, 20, 0)).gameObject : new GameObject("Target");
        });
    }

    public static T Ui<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    public static int SavedGrade(int exam)
    {
        JsonData json = JsonMapper.ToObject(File.ReadAllText(Path.Combine(World.SaveFolder, "Player")));
        // Reads DriveLicenseState.DriveLevel4[exam] from the saved Player JSON; the tests pass 0
        // for move, 1 for shot and 2 for real fight. The file must exist, or the read throws.
        return (int)json["DriveLicenseState"]["DriveLevel4"][exam];
    }

    public static void AssertLost(Examination exam)
    {
        // A lost exam has stopped, has disabled the controls, and shows the lose button and lose
        // label but no success button.
        Assert.False(exam.m_Start || exam.m_Control.enabled);
        Assert.True(exam.LoseB.gameObject.activeSelf && exam.ShutPanel.LoseL.gameObject.activeSelf);
        Assert.False(exam.SucceedB.gameObject.activeSelf);
    }

    public static void DestroyShip(Ship ship)
    {
        // Zeroing structure points marks the ship as destroyed; the two frames give the game's
        // updates time to act on it before the asserts.
        ship.m_ShipStruct.StructurePoint = 0;
        World.Frames(2);
    }
}

public class ExamTests
{
    [Fact]
    public void MoveExamStartsLockedAndReachingTheDestinationSavesABigSuccess()
    {
        World.Reset();
        ExaminationMove exam = null;
        World.Load(() => exam = ExamRoom.Move());
        Ship ship = Cockpit.Control.ControlShp;
        // Before OnStart the control is disabled, the cockpit panel is hidden and ShipMove reports
        // NONE, so the ship cannot be flown.
        Assert.False(Cockpit.Control.enabled);
        Assert.False(Cockpit.Panel.gameObject.activeSelf);
        Assert.Equal(Control.ShipOprate.NONE, Cockpit.Control.ShipMove(Vector3.up, 1));

        exam.OnStart();
        // Holding the stick 60 up for 30 frames must carry the ship past y 0.5.
        Cockpit.Touch(Cockpit.Stick, 0, 60);
        World.Frames(30);
        Assert.True(ship.transform.position.y > 0.5f);
        // The destination trigger is raised with SendMessage and the ship's own collider.
        exam.m_Destination.SendMessage("OnTriggerEnter2D", ship.GetComponent<Collider2D>());
        World.Frames(1);

        // Grade 2 must appear both in memory at [LEVEL_D, 0] and in the saved file, with the
        // success button shown and the controls locked again.
        Assert.Equal(2, Player.Instance.DriveLicenseState[(int)Driver.DriveLevel.LEVEL_D, 0]);
        Assert.Equal(2, ExamRoom.SavedGrade(0));
        Assert.True(exam.SucceedB.gameObject.activeSelf);
        Assert.False(Cockpit.Control.enabled);
    }

    [Fact]
    public void MoveExamCountsOneCollisionPerGuardAndLosesAtTheLimitOnTimeOrWithoutItsObject()
    {
        World.Reset();
        ExaminationMove exam = null;
        World.Load(() => exam = ExamRoom.Move());
        exam.OnStart();
        // Four hits, each followed by 60 frames, count as only 2 of 3. A fifth hit 31 frames later
        // counts, reaches the limit and loses the exam.
        for (int i = 0; i < 4; i++)
        {
            exam.m_ExaminationPlace.SendMessage("OnCollisionEnter2D", new Collision2D());
            World.Frames(60);
        }
        Assert.Equal("2/3", exam.m_CollisionCountL.text);
        Assert.False(exam.LoseB.gameObject.activeSelf);
        World.Frames(31);
        exam.m_ExaminationPlace.SendMessage("OnCollisionEnter2D", new Collision2D());
        World.Frames(1);
        Assert.Equal("3/3", exam.m_CollisionCountL.text);
        ExamRoom.AssertLost(exam);

        // With a limit of 1, path 0 lets the time run out and path 1 destroys the protected object
        // instead. In both paths no Player save is written.
        for (int path = 0; path < 2; path++)
        {
            World.Reset();
            World.Load(() => exam = ExamRoom.Move(1));
            exam.OnStart();
            World.Frames(30);
            if (path == 1)
            {
                UnityEngine.Object.Destroy(exam.m_ProtectedObject);
            }
            // Path 0 runs 65 frames in all; path 1 needs only two frames after the destruction.
            World.Frames(path == 0 ? 35 : 2);
            // The ship drifting into the destination after the loss passes nothing.
            exam.m_Destination.SendMessage("OnTriggerEnter2D", Cockpit.Control.ControlShp.GetComponent<Collider2D>());
            World.Frames(1);
            ExamRoom.AssertLost(exam);
            Assert.False(File.Exists(Path.Combine(World.SaveFolder, "Player")));
        }
    }

    [Fact]
    public void ShotExamGradesByTimeAndLosesOnTimeOrWhenTheShipIsDestroyed()
    {
        // grades collects the saved shot grade for paths 0 to 2; path 3 only checks the loss on
        // time.
        int[] grades = new int[3];
        ExaminationShot exam = null;
        for (int path = 0; path < 4; path++)
        {
            World.Reset();
            // Only path 2 starts with a stored shot grade of 2; the others start at 0.
            Player.Instance.DriveLicenseState[(int)Driver.DriveLevel.LEVEL_D, 1] = path == 2 ? 2 : 0;
            World.Load(() => exam = ExamRoom.Fight<ExaminationShot>(3));
            exam.OnStart();
            // The target dies after 30 frames on path 0 and 120 on paths 1 and 2, against a limit
            // of 3. Path 2 keeps its stored 2 even though it was as slow as path 1, which earns 1.
            // Path 3 waits 210 frames without a kill.
            World.Frames(path == 0 ? 30 : path == 3 ? 210 : 120);
            if (path == 3)
            {
                ExamRoom.AssertLost(exam);
                // Running out of time turns the time label pure red.
                Assert.Equal(new Color(1, 0, 0, 1), exam.m_TimeCountL.color);
                break;
            }
            ExamRoom.DestroyShip(exam.TargetObj.GetComponent<Ship>());
            Assert.True(exam.SucceedB.gameObject.activeSelf);
            grades[path] = ExamRoom.SavedGrade(1);
        }
        Assert.Equal(new[] { 2, 1, 2 }, grades);

        World.Reset();
        World.Load(() => exam = ExamRoom.Fight<ExaminationShot>(30, false));
        exam.OnStart();
        // Destroying the player's own ship loses the exam and turns the backup listener on.
        ExamRoom.DestroyShip(Cockpit.Control.ControlShp);
        ExamRoom.AssertLost(exam);
        Assert.True(exam.BackupListener.enabled);
    }

    [Fact]
    public void RealFightHoldsTimeUntilStartAndUnlocksTheLicenceWhenPassed()
    {
        World.Reset();
        ExaminationRealFight exam = null;
        World.Load(() => exam = ExamRoom.Fight<ExaminationRealFight>(30));
        Ship enemy = exam.TargetObj.GetComponent<Ship>();
        Quaternion rotation = enemy.transform.rotation;
        // Before OnStart, 60 frames leave the enemy's rotation untouched; after OnStart the enemy
        // turns by more than 80 degrees, so the exam holds the fight until it starts.
        World.Frames(60);
        Assert.Equal(rotation, enemy.transform.rotation);
        exam.OnStart();
        World.Frames(60);
        Assert.True(Quaternion.Angle(rotation, enemy.transform.rotation) > 80);
        ExamRoom.DestroyShip(enemy);
        // A passed real fight raises m_DriveLevel to LEVEL_D and saves grade 2.
        Assert.Equal(Driver.DriveLevel.LEVEL_D, Player.Instance.m_DriveLevel);
        Assert.Equal(2, ExamRoom.SavedGrade(2));

        World.Reset();
        // Starting at LEVEL_C with a limit of 1, the time runs out: the target is deactivated,
        // grade 1 is saved and the level stays at C.
        Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_C;
        World.Load(() => exam = ExamRoom.Fight<ExaminationRealFight>(1));
        exam.OnStart();
        World.Frames(70);
        Assert.False(exam.TargetObj.activeSelf);
        Assert.Equal(1, ExamRoom.SavedGrade(2));
        Assert.Equal(Driver.DriveLevel.LEVEL_C, Player.Instance.m_DriveLevel);

        World.Reset();
        World.Load(() => exam = ExamRoom.Fight<ExaminationRealFight>(30, false));
        exam.OnStart();
        ExamRoom.DestroyShip(Cockpit.Control.ControlShp);
        ExamRoom.AssertLost(exam);
        // A lost real fight leaves the level at LEVEL_NULL.
        Assert.Equal(Driver.DriveLevel.LEVEL_NULL, Player.Instance.m_DriveLevel);
    }
}
