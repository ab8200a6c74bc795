/*
 * Toggles the engine's debugging mode through a timed hit sequence. Once StartTimer runs, Update
 * counts time and sets phase 2 while the timer is between 5 and 10 seconds; past 10 seconds, Init
 * resets the phase, the hit count and the timer. SetDebuggingMode plays two camera fades, flips
 * the mode, saves the settings level and shows the debug button only when the mode is on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SecretDebuggingModeButton : MonoBehaviour
{
	[SerializeField]
	private Button secretDebuggingModeButton;
	[SerializeField]
	private GameObject debugButton;
	int hitCounter = 0;
	int secondaryHitCounter = 0;
	float timer = 0f;
	readonly float HIT_DISTANCE_DURATION_MIN = 5.0f;
	readonly float HIT_DISTANCE_DURATION_MAX = 10.0f;
	bool timerOn = false;
	int phase = 0;
	void Start()
	{
		secretDebuggingModeButton.onClick.AddListener (onPointerClick);
		Init ();
	}
	void Update()
	{
		if (timerOn == true)
		{
			timer += Time.deltaTime;
			// A timer of exactly 5 or 10 matches neither branch for that frame. Because deltaTime
			// keeps adding, the next frame settles it.
			if (timer > HIT_DISTANCE_DURATION_MIN && timer < HIT_DISTANCE_DURATION_MAX)
			{
				phase = 2;
			}
			else if (timer > HIT_DISTANCE_DURATION_MAX)
			{
				Init ();
			}
		}
	}
	void Init()
	{
		phase = 0;
		hitCounter = 0;
		timerOn = false;
	}
	void onPointerClick()
	{
	}
	void WhisperSecret()
	{
		if (phase == 0)
		{
			hitCounter++;
			if (hitCounter == 3)
			{
				phase = 1;
				StartTimer ();
			}
		}
		else if (phase == 1)
		{
            Init();
		}

		if (phase == 2)
		{
			secondaryHitCounter++;
			if (secondaryHitCounter == 2)
			{
				phase = 3;
				StartCoroutine (SetDebuggingMode ());
			}
		}
	}
	IEnumerator SetDebuggingMode()
	{
		// Fade out.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeIn (Color.gray));
		// Fade in.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOut());

		Engine.SetDebuggingMode (!Engine.IsDebuggingMode());

		IOManager.SaveGame(LEVEL.SETTINGS);
		Init ();

		debugButton.SetActive (Engine.IsDebuggingMode());

	}
	void StartTimer()
	{
		timer = 0f;
		timerOn = true;
	}
}
