using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the weapon group panel: a slot's weapon and the fire group (1 to 4) that it
/// belongs to, which the player can change.
/// </summary>
public class WeaponGroupItem : MonoBehaviour
{
    public Text m_NameT;
    public Image m_Perview;
    public Text m_GroupT;

    private WeaponSlot m_WeaponSlot;

    public WeaponSlot WeaponSlot
    {
        set
        {
            m_WeaponSlot = value;
            Weapon weapon = null;
            if (m_WeaponSlot != null)
            {
                weapon = m_WeaponSlot.m_Weapon;
            }
            if (weapon != null)
            {
                SetText(m_NameT, weapon.Name);
                if (m_Perview != null)
                {
                    m_Perview.sprite = Resources.Load<Sprite>(weapon.Perview);
                    m_Perview.preserveAspect = true;
                    m_Perview.gameObject.SetActive(true);
                }
            }
            else
            {
                // An empty slot keeps its entry, so its group can still be set.
                SetText(m_NameT, "none");
                if (m_Perview != null)
                {
                    m_Perview.gameObject.SetActive(false);
                }
            }
            ShowGroup();
        }
    }

    /// <summary>
    /// Puts the slot in the given group; values outside 1 to 4 are ignored.
    /// </summary>
    public void OnGroupChanged(int group)
    {
        if (m_WeaponSlot == null || group < 1 || group > 4)
        {
            return;
        }
        m_WeaponSlot.WeaponGroup = group;
        ShowGroup();
    }

    /// <summary>
    /// Steps to the next group, from 4 back to 1.
    /// </summary>
    public void OnGroupClicked()
    {
        if (m_WeaponSlot == null)
        {
            return;
        }
        OnGroupChanged(m_WeaponSlot.WeaponGroup % 4 + 1);
    }

    private void ShowGroup()
    {
        if (m_WeaponSlot == null)
        {
            SetText(m_GroupT, "none");
            return;
        }
        SetText(m_GroupT, m_WeaponSlot.WeaponGroup.ToString());
    }

    // A field left unset in the prefab is skipped.
    private static void SetText(Text label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
