/*
 * Names four kinds of point, numbered from zero in the order declared.
 */
using UnityEngine;

public enum PointTypeEnum
{
	Ground,
	Jump,
	DoubleJump,
	Fly
}
