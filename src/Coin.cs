/*
 * Spins its object about an up axis at a rate picked once in Start from angleRange, and puts it
 * back at its starting local position each time it is enabled.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	[MinMaxSlider(0,50, true)]
	public Vector2 angleRange;
	[MinMaxSlider(0,50, true)]
	public Vector2 offsetRange;

	public bool Picked = false;

	float randomAngle;
	float randomOffset;

	Vector3 velocity;

	Vector3 originalPosition;
	
	void Awake ()
	{
		originalPosition = transform.localPosition;
	}

	void Start () {

		randomAngle = Random.Range(angleRange.x, angleRange.y);
		randomOffset = (Random.Range(offsetRange.x, offsetRange.y) /10);
	}
	
	void OnEnable ()
	{
		// Awake runs before the first OnEnable, so originalPosition is already captured here.
		transform.localPosition = originalPosition;
	}

	void Update () {

		transform.RotateAround (Vector3.up, randomAngle * Time.deltaTime);
	}
}
