using UnityEngine;

[System.Serializable]
public class CharacterMotorMovement
{
	// Units per second along the input direction.
	public float speed = 40.0f;
	// Units per second squared pulling down while not flying.
	public float gravity = 60.0f;

	[HideInInspector]
	public Vector3 velocity;
}

[System.Serializable]
public class CharacterMotorJumping
{
	// The height a jump reaches; the take-off speed comes from it and the gravity.
	public float baseHeight = 12.0f;

	// True from take-off until the character lands.
	[HideInInspector]
	public bool jumping = false;
}

/// <summary>
/// Moves the character through its CharacterController. The input controllers set the inputs; the
/// motor turns them into velocity, jumps, the one second jump and carpet flight, and sets the
/// animation states that only it knows of.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("Character/Character Motor")]
public class CharacterMotor : MonoBehaviour
{
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();
	public CharacterAnimation characterAnimation;

	[HideInInspector]
	public Vector3 inputMoveDirection = Vector3.zero;
	[HideInInspector]
	public bool inputJump = false;
	[HideInInspector]
	public bool secondInputJump = false;
	[HideInInspector]
	public bool catapultJump = false;
	[HideInInspector]
	public bool flying = false;
	[HideInInspector]
	public bool ridingCamel = false;
	[HideInInspector]
	public bool grounded = false;

	private CharacterController controller;
	private bool secondJumpDone;
	private bool wasFlying;

	void Awake ()
	{
		controller = GetComponent<CharacterController>();
	}

	void Update ()
	{
		Vector3 velocity = movement.velocity;
		Vector3 horizontal = inputMoveDirection * movement.speed;
		velocity.x = horizontal.x;
		velocity.z = horizontal.z;

		// A jump leaves the ground; a second one is allowed once in the air, after the controller
		// has asked for it with secondInputJump.
		if (inputJump && grounded && !jumping.jumping)
		{
			velocity.y = JumpSpeed();
			jumping.jumping = true;
			secondJumpDone = false;
			ChangeAnimation(catapultJump ? CharacterAnimationState.CatapultJump : ridingCamel ? CharacterAnimationState.CamelJump : CharacterAnimationState.Jump);
		}
		else if (inputJump && secondInputJump && jumping.jumping && !secondJumpDone)
		{
			velocity.y = JumpSpeed();
			secondJumpDone = true;
			ChangeAnimation(catapultJump ? CharacterAnimationState.CatapultJump : ridingCamel ? CharacterAnimationState.CamelSecondJump : CharacterAnimationState.SecondJump);
		}

		// The carpet holds the height while flying; gravity acts again once it is cleared.
		if (flying)
		{
			velocity.y = 0;
			if (!wasFlying)
				ChangeAnimation(CharacterAnimationState.Fly);
		}
		else
		{
			velocity.y -= movement.gravity * Time.deltaTime;
		}
		wasFlying = flying;

		controller.Move(velocity * Time.deltaTime);
		grounded = controller.isGrounded;
		if (grounded)
		{
			velocity.y = 0;
			jumping.jumping = false;
			secondInputJump = false;
		}
		movement.velocity = velocity;
	}

	float JumpSpeed ()
	{
		return Mathf.Sqrt(2 * jumping.baseHeight * movement.gravity);
	}

	void ChangeAnimation (CharacterAnimationState state)
	{
		// The first-person character has no animation.
		if (characterAnimation != null)
			characterAnimation.ChangeAnimationState(state);
	}
}
