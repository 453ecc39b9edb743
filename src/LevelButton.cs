using UnityEngine;

public class LevelButton : MonoBehaviour {
    /// <summary>
    /// Level id for this button; nothing in this class reads it.
    /// </summary>
    public int m_Level = 1;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
