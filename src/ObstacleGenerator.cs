/*
 * Places obstacles at obstacle points. On Start, one randomly chosen point is passed to
 * AddObstacle. AddObstacle reads the point's PointType, instantiates a random prefab from the
 * matching array, and parents and positions it at the point. It then records the obstacle in
 * GeneratedObstacles.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class ObstacleGenerator : MonoBehaviour 
{
	public GameObject[] GroundObstaclePrefabs;
	public GameObject[] JumpObstaclePrefabs;
	public GameObject[] DoubleJumpObstaclePrefabs;
	public GameObject[] FlyObstaclePrefabs;

	public GameObject[] ObstaclePoints;

	List <GameObject> GeneratedObstacles;

	// Use this for initialization
	void Start () 
	{
		// The list must exist before AddObstacle runs, since AddObstacle appends to it.
		GeneratedObstacles = new List <GameObject>();

		// The bound of 1 means Start places exactly one obstacle.
		for(int i = 0; i < 1; i++)
		{
			// Integer Range excludes the upper bound, so index runs from 0 to Length - 1.
			int index = UnityEngine.Random.Range(0, ObstaclePoints.Length);

			AddObstacle(ObstaclePoints[index]);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void AddObstacle(GameObject point)
	{
		GameObject obstacle = null;
		
		// The point needs a PointType component, and the array for its type needs at least one
		// prefab. Range(0, 0) returns 0, so indexing an empty array throws.
		switch(point.GetComponent<PointType>().Type)
		{
		case PointTypeEnum.Ground:
			obstacle = Instantiate(GroundObstaclePrefabs[UnityEngine.Random.Range(0, GroundObstaclePrefabs.Length)]) as GameObject;
			break;
		case PointTypeEnum.Jump:
			obstacle = Instantiate(JumpObstaclePrefabs[UnityEngine.Random.Range(0, JumpObstaclePrefabs.Length)]) as GameObject;
			break;
		case PointTypeEnum.DoubleJump:
			obstacle = Instantiate(DoubleJumpObstaclePrefabs[UnityEngine.Random.Range(0, DoubleJumpObstaclePrefabs.Length)]) as GameObject;
			break;
		case PointTypeEnum.Fly:
			obstacle = Instantiate(FlyObstaclePrefabs[UnityEngine.Random.Range(0, FlyObstaclePrefabs.Length)]) as GameObject;
			break;
		}
		
		// Parenting first keeps the obstacle moving with its point, and the position copy then
		// puts it exactly on the point.
		obstacle.transform.parent = point.transform;
		obstacle.transform.position = point.transform.position;
		
		GeneratedObstacles.Add(obstacle);
	}
}
