/*
 * Checks the licence panel: which exam it opens on, how grades set its progress texts and licence
 * button, which exams and levels stay locked, and how the licence card creates its pilot. Open
 * resets the world, sets the player's level and LEVEL_D grades, and builds the panel and licence
 * book under the canvas. It then registers the three D exam scenes so that loading one appends its
 * name to m_Loaded. m_Panel and m_Loaded are static and replaced by every Open, so each test calls
 * Open first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LicensePanelTests
{
    private static LicensePanel m_Panel;
    private static List<string> m_Loaded;

    /// <summary>
    /// The licence scene as its scene file holds it: the panel with its labels, buttons, pass
    /// badges, SceneSwiter and the licence card; the exam scenes record their loading.
    /// </summary>
    private static void Open(Driver.DriveLevel level, params int[] dGrades)
    {
        World.Reset();
        Player.Instance.m_DriveLevel = level;
        // dGrades fills the LEVEL_D exam slots from index 0; later slots keep the values
        // World.Reset left.
        for (int i = 0; i < dGrades.Length; i++)
        {
            Player.Instance.DriveLicenseState[(int)Driver.DriveLevel.LEVEL_D, i] = dGrades[i];
        }
        World.Load(() =>
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
            LicenseBook book = World.Add<LicenseBook>("LicenseBook", b =>
            {
                b.m_Pass1L = Label(b.gameObject, "Pass1");
                b.m_Pass2L = Label(b.gameObject, "Pass2");
                b.m_LevelL = Label(b.gameObject, "Level");
                b.m_DateL = Label(b.gameObject, "Date");
            }, canvas);
            // The card starts hidden; the last test expects a mouse click to hide it again after
            // it has been shown.
            book.gameObject.SetActive(false);
            m_Panel = World.Add<LicensePanel>("LicensePanel", p =>
            {
                p.m_Title = Label(p.gameObject, "Title");
                p.m_Description = Label(p.gameObject, "Description");
                p.m_MoveExamProcess = Label(p.gameObject, "Move");
                p.m_ShotExamProcess = Label(p.gameObject, "Shot");
                p.m_RealFightExmanProcess = Label(p.gameObject, "RealFight");
                p.m_NormalLicenseB = Label(p.gameObject, "Normal").gameObject.AddComponent<Button>();
                p.m_GoodLicenseB = Label(p.gameObject, "Good").gameObject.AddComponent<Button>();
                p.m_PerfactLicenseB = Label(p.gameObject, "Perfact").gameObject.AddComponent<Button>();
                p.m_SceneSwiter = p.gameObject.AddComponent<SceneSwiter>();
                p.m_LicenseBook = book;
                p.m_PassD = Prefabs.AddChild(p.gameObject, "PassD", true);
                p.m_PassC = Prefabs.AddChild(p.gameObject, "PassC", true);
                p.m_PassB = Prefabs.AddChild(p.gameObject, "PassB", true);
            }, canvas);
        });
        // The scenes are registered after loading, each time with a fresh list, so m_Loaded holds
        // only loads caused by the test itself.
        m_Loaded = new List<string>();
        foreach (string exam in new[] { "MoveExaminationD", "ShotExaminationD", "RealFightExaminationD" })
        {
            EngineHost.RegisterScene(exam, () => m_Loaded.Add(exam));
        }
    }

    private static Text Label(GameObject parent, string name)
    {
        return Prefabs.AddChild(parent, name, true).AddComponent<Text>();
    }

    /// <summary>
    /// Names the first active licence button, checked in the order normal, good, perfect, or
    /// returns none when all are hidden.
    /// </summary>
    private static string Shown()
    {
        if (m_Panel.m_NormalLicenseB.gameObject.activeSelf)
        {
            return "normal";
        }
        if (m_Panel.m_GoodLicenseB.gameObject.activeSelf)
        {
            return "good";
        }
        return m_Panel.m_PerfactLicenseB.gameObject.activeSelf ? "perfect" : "none";
    }

    [Fact]
    public void PanelOpensOnTheDExamAndStartsTheMoveExamScene()
    {
        Open(Driver.DriveLevel.LEVEL_D);

        Assert.Equal("D级驾驶许可考试", m_Panel.m_Title.text);
        Assert.True(m_Panel.m_PassD.activeSelf);
        Assert.False(m_Panel.m_PassC.activeSelf);
        Assert.Equal("none", Shown());

        m_Panel.OnMoveExaminationStart();

        Assert.Equal(new[] { "MoveExaminationD" }, m_Loaded);
        // Starting an exam also writes the Player save.
        Assert.True(File.Exists(Path.Combine(World.SaveFolder, "Player")));
    }

    [Fact]
    public void HigherExamsOpenOnlyWithTheLicenceBelowThem()
    {
        Open(Driver.DriveLevel.LEVEL_NULL);
        // Each higher licence needs the one below it: C at LEVEL_NULL and B at LEVEL_D are refused
        // with a message and the title stays as it was.
        m_Panel.OnLicenseCClicked();
        Assert.Equal("先去看看D级吧。", World.Messages[^1]);
        Assert.Equal("D级驾驶许可考试", m_Panel.m_Title.text);

        Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_D;
        m_Panel.OnLicenseCClicked();
        Assert.Equal("C级驾驶许可考试", m_Panel.m_Title.text);
        m_Panel.OnLicenseBClicked();
        Assert.Equal("先去看看C级吧。", World.Messages[^1]);
        Assert.Equal("C级驾驶许可考试", m_Panel.m_Title.text);

        Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_C;
        m_Panel.OnLicenseBClicked();
        Assert.Equal("B级驾驶许可考试", m_Panel.m_Title.text);
    }

    [Fact]
    public void ExamGradesPickTheProgressTextsAndTheLicenceButton()
    {
        Open(Driver.DriveLevel.LEVEL_NULL, 2, 1, 0);
        // Grades 2, 1 and 0 show as the big-success text, the plain completed text and an empty
        // text.
        Assert.Equal("已牛逼的完成", m_Panel.m_MoveExamProcess.text);
        Assert.Equal("已完成", m_Panel.m_ShotExamProcess.text);
        Assert.Equal("", m_Panel.m_RealFightExmanProcess.text);
        Assert.Equal("none", Shown());

        string[] buttons = new string[3];
        // All three passed with 1 gives normal, a mix of 1 and 2 gives good, and all three at 2
        // gives perfect; OnLicenseDClicked refreshes the panel after each set.
        int[][] grades = { new[] { 1, 1, 1 }, new[] { 1, 2, 2 }, new[] { 2, 2, 2 } };
        for (int i = 0; i < grades.Length; i++)
        {
            for (int j = 0; j < Player.EXAMINATION_NUMBER; j++)
            {
                Player.Instance.DriveLicenseState[(int)Driver.DriveLevel.LEVEL_D, j] = grades[i][j];
            }
            m_Panel.OnLicenseDClicked();
            buttons[i] = Shown();
        }
        Assert.Equal(new[] { "normal", "good", "perfect" }, buttons);
    }

    [Fact]
    public void LaterExamsWaitForTheEarlierOnes()
    {
        Open(Driver.DriveLevel.LEVEL_NULL);
        // The shot exam needs the move exam passed, and the real fight needs both; a refused start
        // loads no scene.
        m_Panel.OnShotExamninationStart();
        Assert.Equal("请先完成移动考核", World.Messages[^1]);
        m_Panel.OnRealFightExaminationStart();
        Assert.Equal("请先完成移动考核和射击考核", World.Messages[^1]);
        Assert.Empty(m_Loaded);

        // A move grade of 1 is enough to open the shot exam.
        Player.Instance.DriveLicenseState[(int)Driver.DriveLevel.LEVEL_D, 0] = 1;
        m_Panel.OnShotExamninationStart();
        Assert.Equal(new[] { "ShotExaminationD" }, m_Loaded);
    }

    [Fact]
    public void LicenceCardCreatesOnePilotOnTheFirstPassAndKeepsIt()
    {
        Open(Driver.DriveLevel.LEVEL_NULL, 1, 1, 0);
        // With the real fight still at 0 the card shows D, but no LEVEL_D pilot is created.
        m_Panel.OnLicenseBookShow();
        Assert.Equal("D", m_Panel.m_LicenseBook.m_LevelL.text);
        Assert.Null(Commander.Instance.m_Characters[(int)Driver.DriveLevel.LEVEL_D]);

        // Passing the third exam creates the LEVEL_D pilot, puts its name on the card and saves
        // its kind to Commander.sav.
        Player.Instance.DriveLicenseState[(int)Driver.DriveLevel.LEVEL_D, 2] = 1;
        m_Panel.OnLicenseBookShow();
        Ether.DualityShip.Character pilot = Commander.Instance.m_Characters[(int)Driver.DriveLevel.LEVEL_D];
        Assert.NotNull(pilot);
        Assert.Equal(pilot.m_Name, m_Panel.m_LicenseBook.m_Pass1L.text);
        Assert.Equal("随便", m_Panel.m_LicenseBook.m_Pass2L.text);
        Assert.Contains(pilot.m_Kind.ToString(), File.ReadAllText(Path.Combine(World.SaveFolder, "Commander.sav")));

        // Raising all grades to 2 keeps the same pilot object and changes only the grade text.
        for (int j = 0; j < Player.EXAMINATION_NUMBER; j++)
        {
            Player.Instance.DriveLicenseState[(int)Driver.DriveLevel.LEVEL_D, j] = 2;
        }
        m_Panel.OnLicenseBookShow();
        Assert.Same(pilot, Commander.Instance.m_Characters[(int)Driver.DriveLevel.LEVEL_D]);
        Assert.Equal("牛逼", m_Panel.m_LicenseBook.m_Pass2L.text);

        // A mouse press followed by a release one frame later closes the card.
        EngineHost.SetMouse(Vector3.zero, true);
        World.Frames(1);
        EngineHost.SetMouse(Vector3.zero, false);
        Assert.False(m_Panel.m_LicenseBook.gameObject.activeSelf);
    }
}
