/*
 * Loads the main menu scene through the simulated engine and clicks its buttons by handler name
 * through Scenes.m_Buttons. Random fight is checked to load only once the player has both a drive
 * level and a selected ship. The controls panel is toggled, and quitting must write both the
 * Player and Commander save files. The RandomFight scene is registered as a lambda that only
 * records its name, so a null loaded means the scene change was refused.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void RandomFightNeedsLicenceAndShipAndQuitSavesBoth()
    {
        World.Reset();
        string loaded = null;
        EngineHost.RegisterScene(Program.FIRST_SCENE, Scenes.BuildMain);
        EngineHost.RegisterScene("RandomFight", () => loaded = "RandomFight");
        SceneManager.LoadScene(Program.FIRST_SCENE);
        World.Frames(1);
        Main main = Object.FindObjectOfType<Main>();

        Scenes.m_Buttons["OnRandomFightClicked"].onClick.Invoke();
        World.Frames(1);
        Assert.Null(loaded);
        Assert.Equal("你没有驾驶船，你可以去船坞看看。", World.Messages[0]);

        Scenes.m_Buttons["OpenControle"].onClick.Invoke();
        Assert.True(main.m_AndroidControle.activeSelf);
        Scenes.m_Buttons["CloseControle"].onClick.Invoke();
        Assert.False(main.m_AndroidControle.activeSelf);

        // A licence alone is still refused and adds a second message; a ship must also be
        // selected.
        Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_D;
        Scenes.m_Buttons["OnRandomFightClicked"].onClick.Invoke();
        Assert.Null(loaded);
        Assert.Equal(2, World.Messages.Count);

        Player.Instance.SelectShip = 0;
        Scenes.m_Buttons["OnQuitClicked"].onClick.Invoke();
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal(1, EngineHost.QuitCode);
        // Quitting saves before asking the host to exit, and the Player file holds the drive level
        // as the number 4 for LEVEL_D.
        Assert.Contains("\"DriveLevel\":4", File.ReadAllText(Path.Combine(World.SaveFolder, "Player")));
        Assert.True(File.Exists(Path.Combine(World.SaveFolder, "Commander.sav")));

        // With licence and ship the scene loads, and no further message is added.
        Scenes.m_Buttons["OnRandomFightClicked"].onClick.Invoke();
        Assert.Equal("RandomFight", loaded);
        Assert.Equal(2, World.Messages.Count);
    }
}
