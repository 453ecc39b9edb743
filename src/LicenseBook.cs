/*
 * Driver licence card for one drive level. Setting Level sums that level's three entries in
 * Player.Instance.DriveLicenseState. With a total of 3 or more it makes sure Commander.Instance
 * holds a character for the level, creating and saving one if missing, and writes the character's
 * name plus a tier text. The level letter is written for each of the five known levels. Any left
 * mouse click closes the card.
 */
using UnityEngine;
using UnityEngine.UI;
using Ether.DualityShip;

public class LicenseBook : MonoBehaviour {

	public UnityEngine.UI.Text m_Pass1L;
	public UnityEngine.UI.Text m_Pass2L;
    public UnityEngine.UI.Text m_LevelL;
    public UnityEngine.UI.Text m_DateL;

    private bool isNiuBi = false;
	public Driver.DriveLevel m_Level;
	public Driver.DriveLevel Level {
		get {
			return m_Level;
		}
		set {
			m_Level = value;
			// Example: entries 2, 2 and 1 sum to 5, which falls in the middle tier.
			int passed = Player.Instance.DriveLicenseState[(int)m_Level,0] + Player.Instance.DriveLicenseState[(int)m_Level,1] + Player.Instance.DriveLicenseState[(int)m_Level,2];
			// Below 3 the name and tier labels are not touched. Above 6 a character is still
			// ensured, but no tier branch matches.
			if (passed >= 3) {
				if (Commander.Instance.m_Characters[(int)m_Level] == null) {
					Commander.Instance.m_Characters[(int)m_Level] = CharacterFactory.Instance.RandomCreateOne();
					Commander.Instance.save();
				}
				Character aCha = Commander.Instance.m_Characters[(int)m_Level];
				if (passed == 3) {
					m_Pass1L.text = aCha.m_Name;
					m_Pass2L.text = "随便";
				} else if (passed > 3 && passed < 6) {
					m_Pass1L.text = aCha.m_Name;
					m_Pass2L.text = "还行";
				} else if (passed == 6) {
					m_Pass1L.text = aCha.m_Name;
					m_Pass2L.text = "牛逼";
                    isNiuBi = true;
				}
			}
            switch (m_Level) {
                case Driver.DriveLevel.LEVEL_D:
                    m_LevelL.text = "D";
                    break;
                case Driver.DriveLevel.LEVEL_C:
                    m_LevelL.text = "C";
                    break;
                case Driver.DriveLevel.LEVEL_B:
                    m_LevelL.text = "B";
                    break;
                case Driver.DriveLevel.LEVEL_A:
                    m_LevelL.text = "A";
                    break;
                case Driver.DriveLevel.LEVEL_AP:
                    m_LevelL.text = "AP";
                    break;
            }
		}
	}

	void Start (){}

	void Update () {
        // The click does not need to land on the card.
        if (Input.GetMouseButtonDown(0)) {
            this.gameObject.SetActive(false);
        }
	}
}
