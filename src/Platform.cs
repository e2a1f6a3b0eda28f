using UnityEngine;

/// <summary>
/// Describes a level platform: end point, id, checkpoint, and a difficulty the Inspector keeps
/// within 0 to 50.
/// </summary>
public class Platform : MonoBehaviour 
{
	public GameObject EndPoint;

	public int PlatformID;

	[Range(0, 50)]
	public int DifficultyLevel;

	public GameObject Checkpoint;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
