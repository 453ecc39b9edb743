/*
 * Drives BattlePanel through one flow. With m_BattleLevel at 3, only the first two pass markers
 * show. Choosing a level past the reached one posts a message and keeps the earlier briefing.
 * Starting a level needs a selected ship, and the registered scene loads only after a frame has
 * run. World.Messages keeps the posted messages in order, so indices 0 and 1 follow the order of
 * the refused calls.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattlePanelTests
{
    [Fact]
    public void ClearedPassesShowLockedLevelKeepsBriefingAndStartLoadsTheLevel()
    {
        World.Reset();
        Player.Instance.m_BattleLevel = 3;
        Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_D;
        string loaded = null;
        // The scene loader only records its name, so the test can see whether and when the level
        // starts.
        EngineHost.RegisterScene("BattleLevel2", () => loaded = "BattleLevel2");
        BattlePanel panel = null;
        World.Load(() => panel = World.Add<BattlePanel>("BattlePanel", p =>
        {
            p.m_TitleL = World.Add<Text>("Title", null, p.gameObject);
            p.m_DescriptionL = World.Add<Text>("Description", null, p.gameObject);
            p.m_Switer = p.gameObject.AddComponent<SceneSwiter>();
            p.m_Ka = p.gameObject.AddComponent<AudioSource>();
            p.m_Pass1 = Prefabs.AddChild(p.gameObject, "Pass1", true);
            p.m_Pass2 = Prefabs.AddChild(p.gameObject, "Pass2", true);
            p.m_Pass3 = Prefabs.AddChild(p.gameObject, "Pass3", true);
            p.m_Pass4 = Prefabs.AddChild(p.gameObject, "Pass4", true);
            p.m_Pass5 = Prefabs.AddChild(p.gameObject, "Pass5", true);
            p.m_Pass6 = Prefabs.AddChild(p.gameObject, "Pass6", true);
            p.m_Pass7 = Prefabs.AddChild(p.gameObject, "Pass7", true);
        }));

        // BattleLevel 3 shows Pass1 and Pass2, the levels below the one reached; Pass3 to Pass7
        // stay hidden.
        Assert.Equal(new[] { true, true, false, false, false, false, false }, panel.m_PassList.ConvertAll(p => p.activeSelf));
        Assert.Equal("清扫128环Beta23战区", panel.m_TitleL.text);

        panel.SelectLevel(2);
        // Level 4 is past the reached level, so this call is refused with a message, and the title
        // and description stay those of level 2.
        panel.SelectLevel(4);
        Assert.Equal("麻烦先完成上一个关卡配合下~", World.Messages[0]);
        Assert.Equal("护送孪术商船", panel.m_TitleL.text);
        Assert.StartsWith("孪术科技", panel.m_DescriptionL.text);

        // No ship is selected yet, so nothing loads and a second message is posted.
        panel.OnStartLevel();
        Assert.Null(loaded);
        Assert.Equal("你没有驾驶船，你可以去船坞看看。", World.Messages[1]);

        Player.Instance.SelectShip = 0;
        panel.OnStartLevel();
        // The load waits for a frame, so the scene name is checked only after one frame has run.
        World.Frames(1);
        Assert.Equal("BattleLevel2", loaded);
    }
}
