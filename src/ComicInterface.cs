/*
 * Recognizes a double tap on the first touch and then changes to nextScene at nextLocation through
 * Behave. A tap counts when touch 0 ends, and only once until every finger lifts. A second tap
 * within 0.3 seconds of the first triggers the change.
 */
using UnityEngine;

public class ComicInterface : InteractiveObjectBehaviour {

	public SCENE 		nextScene;
	public LOCATION 	nextLocation;

	enum TOUCH_PHASE {NONE, FISRT_TOUCH};
	const float MAX_DOUBLE_TAP_RECOGNITION_DURATION = 0.3f;

	bool toucEnabled				= true;
	float touchStartTime 			= 0;
	TOUCH_PHASE touchPhase			= TOUCH_PHASE.NONE;
	bool touchRecognitionPhase 		= true;
	
	void Start () {
		touchRecognitionPhase 		= true;
	}
	
	public override void Behave () {
		Engine.GetSceneManager().ChangeScene(nextScene, nextLocation, false);
	}

	public void SetTouchEnabled(bool enabled) {
		toucEnabled						= enabled;
	}

	void Update () {
		//WAIT FOR USER INPUT
		if (Time.time > touchStartTime + MAX_DOUBLE_TAP_RECOGNITION_DURATION) {
			touchPhase				= TOUCH_PHASE.NONE;
		}
		if (toucEnabled == true) {
			mobileUpdate();
		}
	}

	void mobileUpdate () {
		if (Input.touchCount > 0) {
			//ON TOUCH
			if (Input.GetTouch(0).phase == TouchPhase.Ended && touchRecognitionPhase == true) {
				touchRecognitionPhase = false;
				//FIRST TOUCH
				if (touchPhase == TOUCH_PHASE.NONE) {
					touchStartTime = Time.time;
					touchPhase = TOUCH_PHASE.FISRT_TOUCH;
				} 
				//SECOND TOUCH
				else if (touchPhase == TOUCH_PHASE.FISRT_TOUCH) {
					touchPhase = TOUCH_PHASE.NONE;
					Behave ();
				}
			}
		} else {
			touchRecognitionPhase = true;
		}
	}
}
