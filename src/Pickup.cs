using UnityEngine;

public class Pickup : MonoBehaviour 
{
	public int PickupActiveTime;
	float startTime;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// -1 means no time limit; otherwise the pickup ends PickupActiveTime seconds after
		// StartPickup.
		if (PickupActiveTime != -1 && startTime + PickupActiveTime <= Time.time)
		{
			EndPickup();
		}
	}

	public void StartPickup()
	{
		startTime = Time.time;
	}

	public void EndPickup()
	{

	}
}
