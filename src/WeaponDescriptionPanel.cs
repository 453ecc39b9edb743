/*
 * Fills a fixed set of UI Text labels from one Weapon. Assigning PerviewWeapon writes every label
 * in a single pass through SetText, which skips labels that are null. LevelName and DamageTypeName
 * turn the two enum fields into display words. Nothing is stored between assignments, so the
 * labels show whatever weapon was assigned last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one weapon's name, description and figures in the description panel; a null weapon
/// (any item that is not a weapon) fills every field with "none".
/// </summary>
public class WeaponDescriptionPanel : MonoBehaviour
{
    public Text m_NameL;
    public Text m_DescriptionL;
    public Text m_DamageL;
    public Text m_RangeL;
    public Text m_ShutVelocityL;
    public Text m_LevelL;
    public Text m_DamageTypeL;
    public Text m_PriceL;

    /// <summary>
    /// The property is write-only and the weapon is not kept. To refresh the labels after the
    /// weapon's values change, assign the weapon again.
    /// </summary>
    public Weapon PerviewWeapon
    {
        set
        {
            Weapon weapon = value;
            if (weapon != null)
            {
                SetText(m_NameL, weapon.Name);
                SetText(m_DescriptionL, weapon.Description);
                // Damage, range and price are shown with plain ToString and no unit. Only the shot
                // interval gets a suffix: a value of 0.5 shows as "0.5s".
                SetText(m_DamageL, weapon.Damage.ToString());
                SetText(m_RangeL, weapon.ShutRange.ToString());
                // ShutVelocity is the time between two shots.
                SetText(m_ShutVelocityL, weapon.ShutVelocity.ToString() + "s");
                SetText(m_LevelL, LevelName(weapon.m_Level));
                SetText(m_DamageTypeL, DamageTypeName(weapon.m_DamageType));
                SetText(m_PriceL, weapon.m_Price.ToString());
            }
            else
            {
                SetText(m_NameL, "none");
                SetText(m_DescriptionL, "none");
                SetText(m_DamageL, "none");
                SetText(m_RangeL, "none");
                SetText(m_ShutVelocityL, "none");
                SetText(m_LevelL, "none");
                SetText(m_DamageTypeL, "none");
                SetText(m_PriceL, "none");
            }
        }
    }

    // A field left unset in the panel is skipped.
    private static void SetText(Text label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    private static string LevelName(Weapon.Level level)
    {
        switch (level)
        {
            case Weapon.Level.LEVEL_SMALL:
                return "小型";
            case Weapon.Level.LEVEL_MIDDLE:
                return "中型";
            case Weapon.Level.LEVEL_BIG:
                return "大型";
        }
        // A value outside the three cases falls through to the enum's ToString. A named member
        // shows its name, and an undefined number such as (Weapon.Level)7 shows "7", so the label
        // is never left empty.
        return level.ToString();
    }

    private static string DamageTypeName(Weapon.DamageType type)
    {
        switch (type)
        {
            case Weapon.DamageType.TYPE_KINETIC:
                return "动能";
            case Weapon.DamageType.TYPE_EXPLOSION:
                return "爆炸";
            case Weapon.DamageType.TYPE_ENERGY:
                return "能量";
        }
        // This is the same fallback as LevelName, for damage types outside the three listed cases.
        return type.ToString();
    }
}
