/*
 * Drives the player character's smash: a mouse click off mobile, or a downward swipe on a touch
 * screen, calls Hit. Hit sets the animator state to 1, waits briefly, then plays a sound and tells
 * GameController to damage the victim and add 10 points. isHitting blocks new hits until the
 * animator reaches "Action_Done", which sets the state back to 0.
 */
using UnityEngine;
using System.Collections;

public class Gullu : MonoBehaviour {

	public Animator animator;
	private bool gestureTrackSwipe = false;
	private Vector2 gestureFirstPressPos;
	private Vector2 gestureSecondPressPos;
	private Vector2 gestureCurrentSwipe;

	private bool isHitting;

	/// <summary>
	/// Swipe thresholds in screen pixels: the swipe must be longer than 125, and its sideways drift
	/// under 250.
	/// </summary>
	private float gestureMinSwipeDistance = 125.0f;
	private float gestureVarianceAllowed = 250.0f;
	// Use this for initializations
	void Start () {
		isHitting = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.GetInstance().result.IsShowing() && GameController.GetInstance().tutorialActive) {
			return;
		}

		if(Application.platform!=RuntimePlatform.Android && Application.platform!=RuntimePlatform.IPhonePlayer && Input.GetMouseButtonDown (0))
		{

			if(!GameController.GetInstance().result.IsShowing() && !GameController.GetInstance().tutorialActive) {
				if(isHitting == false) {
					Hit();
				}
			}
		}

		// Clearing isHitting here is what re-enables both click and swipe input after a swing.
		if (animator.GetCurrentAnimatorStateInfo (0).IsName("Action_Done")) {
			animator.SetInteger("state", 0);
			isHitting = false;
		}
		// Track a single touch as a direction control.
		if (Input.touches.Length > 0 && !isHitting) {
			Touch touch = Input.GetTouch(0);
			
			// Handle finger movements based on touch phase.
			switch (touch.phase) {
				// Record initial touch position.
			case TouchPhase.Began:
				gestureFirstPressPos = new Vector2( touch.position.x, touch.position.y );
				gestureTrackSwipe = true;
				break;
				
				// Determine direction by comparing the current touch position with the initial one.
			case TouchPhase.Moved:
					gestureSecondPressPos = new Vector2( touch.position.x, touch.position.y );
					gestureCurrentSwipe = gestureSecondPressPos - gestureFirstPressPos;
					// E.g. a press at (500,800) moved to (540,650) gives (40,-150), length about
					// 155: long enough, downward, and only 40 sideways, so it hits.
					if(gestureCurrentSwipe.magnitude > gestureMinSwipeDistance) {
						if(gestureCurrentSwipe.y<0 && Mathf.Abs(gestureCurrentSwipe.x)<gestureVarianceAllowed) {
							gestureTrackSwipe = false;
							Hit();
						}
					}
				break;
				
			case TouchPhase.Canceled:
				gestureTrackSwipe = false;
				break;
			}
		}

	}

	public void Hit() {

		// Hits stop once five pieces have been missed, which matches the point where
		// GameController shows the result.
		if(GameController.GetInstance().missedPieces >= 5) {
			return;
		}

		if(isHitting) {
			return;
		}

		if(GameController.GetInstance().tutorialActive) {
			return;
		}

		isHitting = true;

		animator.SetInteger("state", 1);

		StartCoroutine(CR_NotifyCar());
	}

	IEnumerator CR_NotifyCar () {
		// The victim reacts about 0.283s after the swing animation starts, not at the moment of
		// input.
		yield return new WaitForSeconds(0.28333333f);
		// The integer Random.Range excludes 100, so the roll is 0–99 and each smash sound gets
		// half the rolls.
		int rand = Random.Range(0, 100);
		if(rand >=0 && rand < 50) {
			AudioManager.GetInstance().PlaySound("smash0");
		} else if(rand >=50 && rand < 100){
			AudioManager.GetInstance().PlaySound("smash1");
		}
		GameController.GetInstance().HitVictim();
		GameController.GetInstance().AddScore(10);
	}
}
