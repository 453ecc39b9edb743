/*
 * Main-menu handlers: the random fight button loads "RandomFight" through m_Swticher only when
 * UtilsGame.CheckSelectShip returns true, quitting saves first, and two methods show or hide
 * m_AndroidControle.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	public GameObject m_RandomFightB;
	public GameObject m_BattleB;
	public GameObject m_ChallengeSevenBaB;
	public GameObject m_ChallengeOtherPlayerB;
	public GameObject m_AndroidControle;
	public SceneSwiter m_Swticher;
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void OnRandomFightClicked()
	{
		if(!UtilsGame.CheckSelectShip())
		{
			return;
		}
		m_Swticher.switchScene("RandomFight");
	}

	public void OnChangedFightClicked()
	{
		UtilsGame.CheckSelectShip();
	}

	public void OnQuitClicked()
	{
		// Player and Commander are both saved before Application.Quit is called.
		Player.Instance.save();
        Commander.Instance.save();
        Application.Quit(1);
	}

	public void OpenControle()
	{
		m_AndroidControle.SetActive(true);
	}
	public void CloseControle()
	{
		m_AndroidControle.SetActive(false);
	}
}
