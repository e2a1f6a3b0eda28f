/*
 * Each frame, shifts the camera so the target plus Offset sits at the viewport centre. It follows
 * the target's x and z but keeps its starting height.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour {
	
	public Transform target;
	public float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;
	public Vector3 Offset;
	private Vector3 originalTarget;

	void Start ()
	{
		// Captured once, so later vertical movement of the target never moves the camera.
		originalTarget = target.position;
	}
	
	void Update() {

		if (target) {
			Vector3 point = GetComponent<Camera>().WorldToViewportPoint(target.position);

			Vector3 targetPosition = new Vector3(target.position.x, originalTarget.y, target.position.z);
			Vector3 difference = targetPosition + Offset - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			transform.position += difference;

		}
	}
}
