/*
 * Hidden gesture for toggling debugging mode. In _Behave, three hits arm a timer. Two more hits
 * while the timer reads between 5 and 10 seconds fade the screen gray, flip the debugging flag and
 * save the settings. They also show or hide debugButton. A hit before 5 seconds, or a timer past
 * 10 seconds, resets the sequence through Init.
 */
using UnityEngine;

public class DebugginModeSecretTriggerBehaviour : InteractiveObjectBehaviour {

	//PUBLIC FIELDS
	public GameObject debugButton;
	
	//PRIVATE FIELDS
	private int hitCounter;
	private int secondaryHitCounter;
	private float timer;
	private bool timerOn;
	private int phase;

	//CONST FIELDS
	private readonly float HIT_DISTANCE_DURATION_MIN = 5.0f;
	private readonly float HIT_DISTANCE_DURATION_MAX = 10.0f;

	//METHODS
	private void Start () {
		Init();
	}

	private void Init() {
		phase = 0;
		hitCounter = 0;
		timerOn = false;
	}

	public override void Behave () {
	}

	private void _Behave () {
		if (phase == 0) {
			hitCounter ++;
			if (hitCounter == 3) {
				phase = 1;
				StartTimer();
			}
		} else if (phase == 1) {
			// A hit before the 5-second mark restarts the count.
			Init();
		}

		if (phase == 2) {
			secondaryHitCounter ++;
			if (secondaryHitCounter == 2) {
				phase = 3;
				StartCoroutine(SetDebuggingMode());
			}
		}

		if (phase == 3) {
			//do nothing
		}
	}

	private System.Collections.IEnumerator SetDebuggingMode () {
		// Each fade call returns its duration, which the coroutine waits out before the next step.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeIn(Color.gray));
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOut());
		Engine.SetDebuggingMode(!Engine.IsDebuggingMode());
		IOManager.SaveGame(LEVEL.SETTINGS);
		Init();
		debugButton.SetActive(Engine.IsDebuggingMode());
	}

	private void StartTimer () {
		timer = 0f;
		timerOn = true;
	}

	void Update () {
		if (timerOn) {
			timer += Time.deltaTime;
			if (timer > HIT_DISTANCE_DURATION_MIN && timer < HIT_DISTANCE_DURATION_MAX) {
				phase = 2;
			} else if (timer > HIT_DISTANCE_DURATION_MAX) {
				//Destroy trigger since player took more than 10 seconds
				Init();
			}
		}
	}
}
