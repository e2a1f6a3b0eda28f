using UnityEngine;

public class CoinsPickup : Pickup {

	/// <summary>
	/// Coin count range, restricted to whole numbers from 1 to 100.
	/// </summary>
	[MinMaxSlider(1,100, true)]
	public Vector2 NumberOfCoins;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
