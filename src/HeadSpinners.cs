using UnityEngine;

public class HeadSpinners : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
        // Spins about the world z axis through the origin at 1 degree per second.
        transform.RotateAround(new Vector3(0f, 0f, 1), 1.0f * Time.deltaTime);
	}
}
