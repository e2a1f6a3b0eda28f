/*
 * Plain data record of coin count, segment and distance reached, with no behavior.
 */
using UnityEngine;

public class Checkpoint {

	public int NumberOfCoins; 
	public int SegmentReached; 
	public int DistanceReached; 

}
