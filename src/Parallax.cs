/*
 * Moves this object along transform.right while StartMoving is true; GameManager's MoveParallax
 * and StopParallax events toggle that flag. Unless moveInY is set, Y stays at its starting height
 * plus the camera's vertical drift. Once local X reaches -x, it jumps back to tileSize.
 */
using System;
using UnityEngine;

public class Parallax : MonoBehaviour {

	public bool StartMoving = false;
	public int speed;
	public float x;
	public float tileSize;
	public float y;
	public bool moveInY;
	public bool Debuging;

	private float camY;
	private Transform camTransform;

	// Use this for initialization
	void Start () 
	{
		y = transform.position.y;
		camTransform = Camera.main.transform;
		camY = camTransform.position.y;

		GameManager.Instance.MoveParallax += StartMovingParallax;
		GameManager.Instance.StopParallax += StopMovingParallax;
	}
	
	void StartMovingParallax(object sender, EventArgs e) {
		StartMoving = true;
	}

	void StopMovingParallax(object sender, EventArgs e) {
		StartMoving = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if (StartMoving)
		{
			// The target is one unit away, so each frame moves deltaTime * speed, capped at 1. For
			// example, speed 2 over 0.02 seconds moves 0.04 units.
			Vector3 v = Vector3.MoveTowards(transform.position, transform.position + transform.right, (Time.deltaTime * speed));
	        
			float camDeltaY = camTransform.position.y - camY;
			if(moveInY)
			{
				transform.position = v;
			}
			else
			{
				transform.position = new Vector3(v.x, y + camDeltaY, v.z);
			}

			if(Debuging)
				Debug.Log(transform.position.x);

			if (transform.localPosition.x <= -x)
		    {
				transform.localPosition = new Vector3(tileSize, transform.localPosition.y, transform.localPosition.z);
			}
		}
	}
}
