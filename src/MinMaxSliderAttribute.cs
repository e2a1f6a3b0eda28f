/*
 * Inspector attribute holding slider bounds and an integer flag for a Vector2 min/max field.
 */
using UnityEngine;

public class MinMaxSliderAttribute : PropertyAttribute 
{
	public readonly float max;
	public readonly float min;
	public readonly bool isInt;
	
	public MinMaxSliderAttribute(float min, float max, bool isInt=false)
	{
		this.min = min;
		this.max = max;
		this.isInt = isInt;
	}
}
