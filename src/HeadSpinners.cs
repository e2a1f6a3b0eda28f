/*
 * Turns its object about the forward axis at a steady, frame-rate-independent rate.
 */
using UnityEngine;

public class HeadSpinners : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
        transform.RotateAround(Vector3.forward, 1.0f * Time.deltaTime);
	}
}
