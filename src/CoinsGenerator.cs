/*
 * Each time it is enabled, it reactivates every direct child and clears Picked on those that have
 * a Coin.
 */
using UnityEngine;

public class CoinsGenerator : MonoBehaviour {
	
	void Start () {
	
	}
	
	void OnEnable () {
		

		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(true);
		
			Coin coin = child.GetComponent<Coin>();
			if(coin != null) coin.Picked = false;
		}
	}

}
