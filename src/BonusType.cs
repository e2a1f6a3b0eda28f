/*
 * The daily bonus gift kinds; gift i is cast to value i.
 */
using UnityEngine;

public enum BonusType
{
	Gold100,
	Gold500,
	Souls3,
	Souls1
}
