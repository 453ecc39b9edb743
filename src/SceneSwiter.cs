using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwiter : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	public void switchScene(string scene)
	{
        // Save before LoadScene, which unloads the current scene's objects.
        Player.Instance.save();
		SceneManager.LoadScene(scene);
	}
}
