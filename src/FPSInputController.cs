using UnityEngine;

// Require a character motor to be attached to the same game object
[RequireComponent (typeof(CharacterMotor))]
[AddComponentMenu ("Character/FPS Input Controller")]

public class FPSInputController : MonoBehaviour 
{
	private CharacterMotor motor;

	void Awake () 
	{
		motor = GetComponent<CharacterMotor>();
	}

	void Update () 
	{
	   // Get the input vector from keyboard or analog stick
		Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		
		// Skipped for zero input, whose length of 0 would make the division below produce NaN.
		if (directionVector != Vector3.zero) {
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;

			// Example: a half-tilted stick gives length 0.5, scaled to 0.25. A full keyboard
			// diagonal gives 1.41, clamped to 1 so diagonals are not faster.
			directionVector = directionVector * directionLength;
		}
		
		// Apply the direction to the CharacterMotor
		motor.inputMoveDirection = transform.rotation * directionVector;
		
		motor.inputJump = Input.GetButton("Jump");
	}
}
