using UnityEngine;

public class LoadMainScene : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Loads build index 1 asynchronously; this scene must sit before it in build settings.
		Application.LoadLevelAsync(1);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
