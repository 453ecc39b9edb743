/*
 * Checks that ActorPanel fills its four labels from the Commander and Player singletons, and that
 * it rebuilds the character sentence each time its object is enabled again. Open builds the panel
 * under the Canvas inside World.Load, setting the label fields in the setup callback. Each test
 * therefore sets the game state after World.Reset and before calling Open.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActorPanelTests
{
    private static ActorPanel Open()
    {
        ActorPanel panel = null;
        World.Load(() =>
        {
            panel = World.Add<ActorPanel>("ActorPanel", p =>
            {
                // The four labels are children of the panel, made in the setup callback so the
                // panel's fields point at them before the load finishes.
                p.m_Name2 = Prefabs.AddChild(p.gameObject, "Name", true).AddComponent<Text>();
                p.m_ID = Prefabs.AddChild(p.gameObject, "ID", true).AddComponent<Text>();
                p.m_DriveLevel = Prefabs.AddChild(p.gameObject, "DriveLevel", true).AddComponent<Text>();
                p.m_CharacterL = Prefabs.AddChild(p.gameObject, "Character", true).AddComponent<Text>();
            }, GameObject.FindGameObjectWithTag("Canvas"));
        });
        return panel;
    }

    [Fact]
    public void PanelShowsTheCommanderLicenceAndCharacterSentence()
    {
        World.Reset();
        Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_D;
        Commander.Instance.m_Name = "张三";
        Commander.Instance.m_Characters[0] = CharacterFactory.Instance.CreateCharacter("CHARACTER_NIUBI");
        // Slots 0 and 2 are filled and the rest stay empty after the reset. The expected sentence
        // joins the two traits' phrases in slot order, with a comma between them.
        Commander.Instance.m_Characters[2] = CharacterFactory.Instance.CreateCharacter("CHARACTER_TIMID");

        ActorPanel panel = Open();

        Assert.Equal("张三", panel.m_Name2.text);
        Assert.Equal(Commander.Instance.m_ID.ToString(), panel.m_ID.text);
        Assert.Equal("LEVEL_D", panel.m_DriveLevel.text);
        Assert.Equal("一个别人都觉得你是一个牛逼的,偶尔胆小的人", panel.m_CharacterL.text);
    }

    [Fact]
    public void SentenceIsRebuiltEachTimeThePanelShows()
    {
        World.Reset();
        ActorPanel panel = Open();
        // After a reset no commander trait is set, so the sentence is the plain default with no
        // trait phrases.
        Assert.Equal("一个普通的人", panel.m_CharacterL.text);

        // The trait is added while the panel is inactive. The label is checked only after the
        // object is enabled again, which is when the sentence is rebuilt.
        panel.gameObject.SetActive(false);
        Commander.Instance.m_Characters[4] = CharacterFactory.Instance.CreateCharacter("CHARACTER_CRAZY");
        panel.gameObject.SetActive(true);
        Assert.Equal("一个时而疯狂的人", panel.m_CharacterL.text);
    }
}
