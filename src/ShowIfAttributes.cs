/*
 * Two inspector attributes, one for bool and one for int, that each store the name of another
 * property and a value to compare it with. They hold only this pair, which drawing code can read.
 */
using UnityEngine;

//Show If attributes

public class ShowIfBoolAttribute : PropertyAttribute {
	public readonly string propertyName;
	public readonly bool checkValue;
	
	public ShowIfBoolAttribute(string propertyName, bool checkValue) {
		this.propertyName = propertyName;
		this.checkValue = checkValue;
	}
}

public class ShowIfIntAttribute : PropertyAttribute {
	public readonly string propertyName;
	public readonly int checkValue;
	
	public ShowIfIntAttribute(string propertyName, int checkValue) {
		this.propertyName = propertyName;
		this.checkValue = checkValue;
	}
}
