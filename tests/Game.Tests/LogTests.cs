/*
 * Drives the log panel and the floating message system through the simulated engine and advances
 * time with World.Frames. LoadLogs builds a panel under the canvas with a registered message
 * prefab. Enter feeds text through the command field's end-edit event. Lines reads the message
 * children back in order. Each test calls World.Reset first, so the Player and MessageShow
 * singletons start fresh before the panel's timeouts and the message queue's pacing are checked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LogTests
{
    /// <summary>
    /// The log panel as the scene holds it: the command field, the list of messages inside the
    /// panel, and the message prefab.
    /// </summary>
    private static LogsPanel LoadLogs()
    {
        // The prefab is registered under the exact path that the Resources.Load call below asks
        // for, so the panel's message prefab is this object; the spelling of the path must match
        // in both places.
        GameObject perfab = new GameObject("LogMessage");
        perfab.SetActive(false);
        perfab.AddComponent<Text>();
        EngineHost.RegisterPrefab("Perfabs/UI/LogMessage", perfab);
        LogsPanel logs = null;
        World.Load(() =>
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
            logs = World.Add<LogsPanel>("LogsPanel", l =>
            {
                l.m_Command = World.Add<InputField>("Command", null, l.gameObject);
                l.m_Panel = World.Add<RectTransform>("Panel", null, l.gameObject).gameObject;
                l.m_MessageParent = World.Add<RectTransform>("Messages", null, l.m_Panel).gameObject;
                l.m_MessageProfab = Resources.Load<Text>("Perfabs/UI/LogMessage");
                // The panel starts hidden, so the assertions that it is open show that a message
                // or command opened it.
                l.m_Panel.SetActive(false);
            }, canvas);
        });
        // One frame is advanced before returning, so the panel has been through an update before
        // anything is sent to it.
        World.Frames(1);
        return logs;
    }

    private static List<string> Lines(LogsPanel logs)
    {
        List<string> lines = new List<string>();
        Transform parent = logs.m_MessageParent.transform;
        // Children are read in sibling order, so the list keeps the order the messages arrived in,
        // which the first test compares exactly.
        for (int i = 0; i < parent.childCount; i++)
        {
            lines.Add(parent.GetChild(i).GetComponent<Text>().text);
        }
        return lines;
    }

    private static void Enter(LogsPanel logs, string command)
    {
        logs.m_Command.text = command;
        // Setting InputField.text does not raise onEndEdit by itself, so the event is invoked by
        // hand to act as pressing Enter in the field.
        logs.m_Command.onEndEdit.Invoke(command);
    }

    [Fact]
    public void LogPanelEchoesMessagesAndCommandsAndHidesAfterFiveSeconds()
    {
        World.Reset();
        LogsPanel logs = LoadLogs();

        MessageShow.Instance.Messaage("你没有驾驶船");
        Enter(logs, "AddMoney");

        // Both the message sent through MessageShow and the entered command land in the log, and
        // the field is emptied once the command is taken.
        Assert.Equal(new List<string> { "你没有驾驶船", "AddMoney" }, Lines(logs));
        Assert.Equal("", logs.m_Command.text);
        Assert.Equal(1000000, Player.Instance.Money);
        Assert.True(logs.m_Panel.activeSelf);
        // 290 frames keep the panel open and 12 more close it, so the five-second hide falls
        // between frame 290 and frame 302.
        World.Frames(290);
        Assert.True(logs.m_Panel.activeSelf);
        World.Frames(12);
        Assert.False(logs.m_Panel.activeSelf);
    }

    [Fact]
    public void DebugCommandsSetTheirValuesAndOtherTextIsOnlyEchoed()
    {
        World.Reset();
        LogsPanel logs = LoadLogs();
        Player player = Player.Instance;

        // The commands run in order: AddMoney then ClearMoney leaves 0, and the lower-case
        // "addmoney" matches no command, so it is only echoed; all six entries still appear in the
        // log.
        Enter(logs, "AddMoney");
        Enter(logs, "ClearMoney");
        Enter(logs, "OpenDevelopmentMode");
        Enter(logs, "MaxDriveLicense");
        Enter(logs, "MaxBattleLevel");
        Enter(logs, "addmoney");

        Assert.Equal(0, player.Money);
        Assert.True(player.m_DevelopmentMode);
        Assert.Equal(Driver.DriveLevel.LEVEL_AP, player.m_DriveLevel);
        Assert.Equal(10, player.m_BattleLevel);
        Assert.Equal(6, Lines(logs).Count);
    }

    [Fact]
    public void PointerOverThePanelHoldsItOpenAndKeypadEnterToggles()
    {
        World.Reset();
        LogsPanel logs = LoadLogs();
        MessageShow.Instance.Messaage("hello");

        World.Frames(180);
        // The pointer pauses the hide timer rather than restarting it. There are 180 frames before
        // entry and 110 after exit, 290 in all, and the panel is still open. At 302 frames it
        // closes, even though 400 frames passed while the pointer was over the panel.
        logs.OnPointerEnter(null);
        World.Frames(400);
        ((UnityEngine.EventSystems.IPointerExitHandler)logs).OnPointerExit(null);
        World.Frames(110);
        Assert.True(logs.m_Panel.activeSelf);
        World.Frames(12);
        Assert.False(logs.m_Panel.activeSelf);

        // The key is held for one frame only, and the panel is still open a frame after release,
        // so it reacts to the press and not to the held key.
        EngineHost.SetKey(KeyCode.KeypadEnter, true);
        World.Frames(1);
        EngineHost.SetKey(KeyCode.KeypadEnter, false);
        Assert.True(logs.m_Panel.activeSelf);
        World.Frames(1);
        Assert.True(logs.m_Panel.activeSelf);
    }

    [Fact]
    public void QueuedMessagesShowOneEveryFourTenthsOfASecond()
    {
        World.Reset();
        World.Load();
        // Thirty frames pass before anything is queued, so the message system has settled before
        // the timing counts start.
        World.Frames(30);

        // The third argument true queues the message instead of showing it at once; nothing
        // appears until the next frame, when the first one shows.
        MessageShow.Instance.Messaage("一", Vector4.one, true);
        MessageShow.Instance.Messaage("二", Vector4.one, true);
        MessageShow.Instance.Messaage("三", Vector4.one, true);
        Assert.Empty(World.Messages);
        World.Frames(1);
        Assert.Equal(new List<string> { "一" }, World.Messages);
        // After 24 frames there is still one message, and by 26 there are two, so the second shows
        // about 0.4 s after the first; 26 more frames release the third and empty the queue.
        World.Frames(23);
        Assert.Single(World.Messages);
        World.Frames(2);
        Assert.Equal(2, World.Messages.Count);
        World.Frames(26);
        Assert.Equal(new List<string> { "一", "二", "三" }, World.Messages);
        Assert.Empty(MessageShow.Instance.m_ShowMessageList);
    }

    [Fact]
    public void AMessageRisesFadesAndGoesAfterTwoSeconds()
    {
        World.Reset();
        World.Load();

        // Without the queue flag the message is created at once with the given colour, here opaque
        // red, as a child of the canvas.
        MessageShow.Instance.Messaage("起飞", new Vector4(1, 0, 0, 1));
        Message message = Object.FindObjectOfType<Message>();
        Text text = message.GetComponent<Text>();
        Assert.Equal("起飞", text.text);
        Assert.Equal(GameObject.FindGameObjectWithTag("Canvas").transform, message.transform.parent);
        // After 60 frames the text is half transparent and sits at y 270, which the code writes as
        // 180 + 90: a start at 180 plus a 90-unit rise.
        World.Frames(60);
        Assert.Equal(0.5f, text.color.a, 2);
        Assert.Equal(1f, text.color.r);
        Assert.Equal(180 + 90, message.transform.localPosition.y, 0);
        World.Frames(59);
        World.Frames(2);
        // 121 frames in total pass the two-second life, and the destroyed object compares equal to
        // null through Unity's overloaded equality.
        Assert.True(message == null);
    }
}
