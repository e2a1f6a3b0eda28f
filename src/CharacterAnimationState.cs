/*
 * Animation states; the motor sets the jump, camel jump and fly states.
 */
using UnityEngine;

public enum CharacterAnimationState
{
	Idle,
	Run,
	RunAfterCamel,
	Jump,
	CatapultJump,
	SecondJump,
	Fly,
	RunAfterJump,
	Hit,
	SinkDeath,
	RunAfterDeath,
	CamelRide,
	CamelJump,
	CamelSecondJump
}
