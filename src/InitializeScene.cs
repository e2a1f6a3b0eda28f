using UnityEngine;

public class InitializeScene : MonoBehaviour {

	public GameObject GameMangerPrefab;
	// Use this for initialization
	void Start () {
		if(GameManager.Instance==null)
		{
			// Only spawns a GameManager when none exists, so reloading this scene never makes a
			// second one.
			Instantiate(GameMangerPrefab);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
