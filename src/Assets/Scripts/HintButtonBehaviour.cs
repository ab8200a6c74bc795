/*
 * Shows hints on a 3D TextMesh and limits how many the player gets. After maxHintsPerSession new
 * hints, Behave answers with a localized wait message until a lockout timer in Update runs out.
 * Behave fetches the current hint id from HintSystem and counts it only when it differs from the
 * previous one. It then starts either the lockout or a global timer, and either timer clears the
 * count once it passes the limit. Messages appear only while the inventory is open.
 */
using System.Collections;
using System.Text;
using UnityEngine;


/// <summary>
/// The difference between this and the HintButton is that this one controls a 3D object and the HintButton controls a UI Text
/// </summary>
public class HintButtonBehaviour : InteractiveObjectBehaviour
{
	public FadeMeshFX messageTextFadeMeshFx;
	public TextMesh messageTextMesh;
	const float messageFadeDuration = 0.3f;

	/// <summary>
	/// In seconds, compared against timers that add up Time.deltaTime.
	/// </summary>
	const float waitForNextHintDuration = 120.0f;
	const int maxHintsPerSession = 2;

	string hintDialogueId;
	string prevhintDialogueId;
	int hintsCount;
	float waitHintTimer;
	float globalHintTimer;
	bool waitForNextHint;

	bool globalHint;
	int tryAfterDuration;
	StringBuilder waitMessage;

	SCENE prevHintScene;

	int remainingMinutes;

	void Start() {
		waitMessage = new StringBuilder();
		hintsCount = 0;
		waitHintTimer = 0.0f;
		globalHintTimer = 0.0f;
		waitForNextHint = false;
		globalHint = false;
		prevHintScene = SCENE.NULL;

		messageTextFadeMeshFx.HideInstantly();
		messageTextMesh.text = string.Empty;
	}

	public void HideHintMessage(float duration)
	{
		StartCoroutine(HideHintMessageIEnumenrator(duration));
	}

	/// <summary>
	/// The text is cleared only after the fade-out time has passed, so the old message fades out
	/// instead of vanishing.
	/// </summary>
	IEnumerator HideHintMessageIEnumenrator(float duration)
	{
		messageTextFadeMeshFx.FadeOut(duration);
		yield return new WaitForSeconds(duration);
		messageTextMesh.text = string.Empty;
	}

	public void ShowHintMessage(string message)
	{

		if (Engine.GetInventory().IsInventoryOpen())
		{
			// Hiding at once first makes every new message fade in from nothing.
			messageTextFadeMeshFx.HideInstantly();
			messageTextMesh.text = message; 
			messageTextFadeMeshFx.FadeIn(messageFadeDuration);
		}
	}

	public override void Behave()
	{
		if (Engine.IsDebuggingMode())
		{
			waitForNextHint = false;
		}

		WELVEREX_GameAnalytics.TrackHintSystem(waitForNextHint);
		
			if (waitForNextHint)
			{
				hintDialogueId = HintSystem.Hint();
				// During the lockout, asking for the same hint that was last counted is allowed
				// and just shows it again.
				if ( hintDialogueId == prevhintDialogueId){
					ShowHintMessage(Language.T(HintSystem.Hint()));
				}else{
					// The seconds left, rounded, plus one. Example: waitHintTimer 30.4 gives
					// round(89.6) = 90, then 91.
					tryAfterDuration = Mathf.RoundToInt( waitForNextHintDuration - waitHintTimer);
					tryAfterDuration+=1;
					waitMessage.Remove(0, waitMessage.Length);
					waitMessage.Append(Language.T("HINT_GENERIC_WHAIT_SOME_TIME_1"))
						.Append(" ");
				if (tryAfterDuration > 60)
				{
					// tryAfterDuration / 60 is integer division, so minutes round down: 91 s gives
					// 1 minute and 121 s gives 2.
					remainingMinutes = Mathf.RoundToInt((tryAfterDuration / 60));
					waitMessage.Append(remainingMinutes.ToString())
						.Append(" ");

					if (remainingMinutes > 1)
					{
						waitMessage.Append(Language.T("HINT_GENERIC_WHAIT_SOME_TIME_MINUTES"));
					}else{
						waitMessage.Append(Language.T("HINT_GENERIC_WHAIT_SOME_TIME_MINUTE"));
					}
				}else{

					waitMessage.Append(tryAfterDuration.ToString())
						.Append(" ");

					if (tryAfterDuration > 1)
					{
						waitMessage.Append(Language.T("HINT_GENERIC_WHAIT_SOME_TIME_SECONDS"));
					}else{
						waitMessage.Append(Language.T("HINT_GENERIC_WHAIT_SOME_TIME_SECOND"));
					}
				}
				ShowHintMessage(waitMessage.ToString());
				}
			}
			else
			{
				prevhintDialogueId = hintDialogueId;
				hintDialogueId = HintSystem.Hint();
				ShowHintMessage(Language.T(HintSystem.Hint()));
   
				// && binds tighter than ||, so the generic other-scene hint counts only when the
				// scene has changed since the last counted hint.
				if (
					hintDialogueId != "HINT_GENERIC_OTHER_SCENE" ||
						(hintDialogueId == "HINT_GENERIC_OTHER_SCENE") && (prevHintScene != Engine.GetSceneManager().GetCurrentScene())
					)
				{
					if ( hintDialogueId != prevhintDialogueId ){
						hintsCount += 1;				
						prevHintScene = Engine.GetSceneManager().GetCurrentScene();				
						// With maxHintsPerSession at 2, the second counted hint starts the lockout
						// and the first only starts the global timer.
						if (hintsCount >= maxHintsPerSession)
						{
							WaitforNextHint();
						}else{  
							StartGlobalHintTimer();
						}
					}				
  
				}
			}
		}

		void WaitforNextHint()
		{
			waitHintTimer = 0.0f;
			waitForNextHint = true;
		}
		
		void StartGlobalHintTimer()
		{
			globalHintTimer = 0;
			globalHint = true;
		}

		void Update()
		{
			if (waitForNextHint)
			{
				waitHintTimer += Time.deltaTime;
				// Once 120 s have passed, the count resets and new hints are given again.
				if (waitHintTimer > (waitForNextHintDuration))
				{
					hintsCount = 0;
					waitForNextHint = false;
				}
			}

			if (globalHint)
			{
				globalHintTimer += Time.deltaTime;
				if (globalHintTimer > (waitForNextHintDuration))
				{
					hintsCount = 0;
					globalHint = false;
				}
			}
		}
	}
