/*
 * Turns CharacterAnimationState requests into Animator bool and trigger parameters. Start caches
 * the Animator, so ChangeAnimationState must not be called before Start has run.
 * ChangeAnimationState first drops some transitions, then records the new state in AnimationState,
 * then sets parameters. For RunAfterDeath it starts a coroutine that holds a bool true for one
 * frame.
 */
using UnityEngine;
using System.Collections;

// アニメーションのみ、ゲームの処理には影響しない
// キャラの動きは PlatformInputController で行ってる
public class CharacterAnimation : MonoBehaviour {

	/// <summary>
	/// Last accepted state. ChangeAnimationState reads it to decide which requests to ignore, so
	/// writing it from outside changes that filtering.
	/// </summary>
	public CharacterAnimationState AnimationState;
	private Animator CharacterAnimator;

	// Use this for initialization
	void Start () {
		// Get the character animator component
		CharacterAnimator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ChangeAnimationState(CharacterAnimationState state){
        // While Hit or SinkDeath is the current state, Idle and Fly requests are dropped so they
        // cannot replace that pose. Other states, such as RunAfterDeath, still go through.
        if ((state == CharacterAnimationState.Idle || state == CharacterAnimationState.Fly) &&
            (AnimationState == CharacterAnimationState.Hit || AnimationState == CharacterAnimationState.SinkDeath))
            return;

        // A repeated CatapultJump request is ignored, so the trigger is not set again until some
        // other state has been accepted first.
        if (state == CharacterAnimationState.CatapultJump &&
                         AnimationState == CharacterAnimationState.CatapultJump)
            return;

		AnimationState = state;

		switch (state) {

		// Bools stay set until cleared, so the ground states reset the conflicting ones. Triggers
		// need no reset because the Animator clears them when it consumes them.
		case CharacterAnimationState.Idle:
			CharacterAnimator.SetBool ("CamelRide", false);
			CharacterAnimator.SetBool("Fly", false);
			CharacterAnimator.SetBool ("Idle", true);
			break;
		case CharacterAnimationState.Run:
			CharacterAnimator.SetBool ("CamelRide", false);
			CharacterAnimator.SetBool("Fly", false);
			CharacterAnimator.SetBool ("Idle", false);
			break;
		case CharacterAnimationState.RunAfterCamel:
			CharacterAnimator.SetBool ("Idle", false);
			CharacterAnimator.SetBool ("CamelRide", false);
			CharacterAnimator.SetBool ("Run", true);
			break;
		case CharacterAnimationState.Jump:
			CharacterAnimator.SetTrigger ("Jump");
			break;
		case CharacterAnimationState.CatapultJump:
			CharacterAnimator.SetTrigger ("CatapultJump");
			break;
		case CharacterAnimationState.SecondJump:
			CharacterAnimator.SetTrigger ("SecondJump");
			break;
		case CharacterAnimationState.Fly:
			CharacterAnimator.SetBool ("Fly", true);
			break;
		// Only recorded in AnimationState; no Animator parameter changes.
		case CharacterAnimationState.RunAfterJump:
			break;
		case CharacterAnimationState.Hit:
			CharacterAnimator.SetBool ("Fly", false);
			CharacterAnimator.SetTrigger ("Hit");
			break;
		case CharacterAnimationState.SinkDeath:
			CharacterAnimator.SetBool ("Fly", false);
			CharacterAnimator.SetTrigger ("SinkDeath");
			break;
		case CharacterAnimationState.RunAfterDeath:
			CharacterAnimator.SetBool ("Idle", false);
			StartCoroutine (PlayAnimationOnce ("RunAfterDeath"));
			break;
		case CharacterAnimationState.CamelRide:
			CharacterAnimator.SetBool ("CamelRide", true);
			break;
		case CharacterAnimationState.CamelJump:
			CharacterAnimator.SetTrigger ("CamelJump");
			break;
		case CharacterAnimationState.CamelSecondJump:
			CharacterAnimator.SetTrigger ("CamelSecondJump");
			break;
		default:
			break;
		}
	}

	// When animator sets something true, it remains true. this functions sets it false immediately after is true.
	IEnumerator PlayAnimationOnce (string name){
		CharacterAnimator.SetBool (name, true);
		yield return null;
		CharacterAnimator.SetBool (name, false);
	}

}
