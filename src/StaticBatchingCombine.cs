using UnityEngine;

public class StaticBatchingCombine : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		// Only direct children are collected. After combining they are static batched, so they
		// must not move.
		GameObject[] gameObjects = new GameObject[this.transform.childCount];
		int i = 0;
		foreach (Transform child in transform) {
			gameObjects [i] = child.gameObject;
			i++;
		}
		StaticBatchingUtility.Combine (gameObjects, this.gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
