using UnityEngine;

public class TapstreamInit : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Runs once at start and creates the session with the default config.
		Tapstream.Config config = new Tapstream.Config();
		Tapstream.Create("YOUR_TAPSTREAM_ACCOUNT", "YOUR_TAPSTREAM_SECRET", config);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
