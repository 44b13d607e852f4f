/*
 * Plays a Spine button animation that goes from idle to press to release on mouse down and up, and
 * invokes the touch and release events while touch is enabled. Update returns the button to the
 * looping idle animation once the release animation has ended.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonBehaviour : SpineAnimationBehaviour
{
	enum State{
		IDLE, PRESS, RELEASE
	};
	State state;

	public UnityEvent OnTouchEvent;
	public UnityEvent OnReleaseEvent;

	bool IsTouchable = true;

	void Start(){
		Init();
	}

	void Update(){
		if (state == State.RELEASE && IsEndOfAnimation()){
			switchState(State.IDLE);
		}
	}

	void OnMouseDown(){
		if (!IsTouchable) return;

		switchState(State.PRESS);
		OnTouchEvent.Invoke();
	}

	void OnMouseUp(){
		if (!IsTouchable) return;

		switchState(State.RELEASE);
		OnReleaseEvent.Invoke();
	}


	/// <summary>
	/// The current animation is reset before the new one is set. Only the idle animation loops, so
	/// press and release end, and Update can detect that.
	/// </summary>
	private void switchState(State newstate){
		resetAnimation(true);
		switch (newstate){
			case State.IDLE: setAnim("Button_Idle", true);break;
			case State.PRESS: setAnim("Button_Press");break;
			case State.RELEASE: setAnim("Button_Release");break;
		}
		state = newstate;
	}

	public void disableTouch(){
		IsTouchable = false;
	}
	public void enableTouch(){
		IsTouchable = true;
	}
}
