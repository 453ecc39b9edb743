/*
 * Fills the character panel's text fields from the Commander and Player singletons every time the
 * panel is enabled. It also builds a one-sentence personality description, joining one phrase for
 * each filled trait slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色面板
/// </summary>
public class ActorPanel : MonoBehaviour {

    public Text m_Name2;
    public Text m_ID;
    public Text m_DriveLevel;
    public Text m_CharacterL;

    void OnEnable() {
        UpdatePanel();
    }

    void Start () {
		
	}
	
	
    void UpdatePanel() {
        m_Name2.text = Commander.Instance.m_Name;
        m_ID.text = Commander.Instance.m_ID.ToString();
        m_DriveLevel.text = Player.Instance.m_DriveLevel.ToString();

        m_CharacterL.text = "一个";
        // Trait slot i takes the phrase at index i, so this list must have at least as many
        // entries as m_Characters has slots. With slots 0 and 2 holding A and B, the result is the
        // prefix, then phrase0 A 的, a comma, phrase2 B 的, and finally 人.
        List<string> slotPhrases = new List<string>();
        slotPhrases.Add("别人都觉得你是一个"); slotPhrases.Add("时不时"); slotPhrases.Add("偶尔"); slotPhrases.Add("有点"); slotPhrases.Add("时而");
        var hasTrait = false;
        for (var i = 0; i < Commander.Instance.m_Characters.Length; i++) {
            var c = Commander.Instance.m_Characters[i];
            if (null != c) {
                if (hasTrait)
                    m_CharacterL.text += ",";
                m_CharacterL.text = m_CharacterL.text + slotPhrases[i] + c.m_Name + "的";
                hasTrait = true;
            }
        }

        // When every slot is null, the sentence falls back to a neutral adjective before the
        // closing noun.
        if (!hasTrait) {
            m_CharacterL.text += "普通的";
        }
        m_CharacterL.text += "人";
    }

    void Update () {
		
	}
}
