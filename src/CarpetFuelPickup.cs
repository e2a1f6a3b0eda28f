using UnityEngine;

/// <summary>
/// All behaviour comes from Pickup. Start and Update do nothing.
/// </summary>
public class CarpetFuelPickup : Pickup {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
