/*
 * Maps chapter titles and levels to dialogue ids and runs a fixed five-second hide timer. Both
 * public Show overloads resolve an id and funnel into the private Show. That Show restarts the
 * Hide coroutine by name and returns TIME_TO_FADE. HideNow stops the timer, which works because
 * the coroutine is started by its string name.
 */
using System.Collections;

using UnityEngine;

public class Title : MonoBehaviour
{
	const float FADE_DURATION = 1.0f;
	const float TIME_TO_FADE = 5.0f;

	void Start ()
	{
	}
	
	IEnumerator Hide ()
	{
		yield return new WaitForSeconds(TIME_TO_FADE);		
	}

	public void HideNow()
	{
		StopCoroutine("Hide");
	}
	
	public float Show (TITLE title)
	{
		return Show(GetDialogueId(title));
	}
	
	public float Show (LEVEL level)
	{
		return Show(GetDialogueId(level));
	}
	
	float Show (string dialogueId)
	{
		// Stopping before starting means that calling Show again within five seconds restarts the
		// timer rather than running a second one beside it.
		StopCoroutine("Hide");
		StartCoroutine("Hide");

		return TIME_TO_FADE;
	}
	
	public string GetDialogueId (TITLE title)
	{
		if (title == TITLE.INTRO)
		{
			return "TITLE_INTRO";
		}
		else if (title == TITLE.CHAPTER_1)
		{
			return "TITLE_CHAPTER_1";
		}
		else if (title == TITLE.CHAPTER_2)
		{
			return "TITLE_CHAPTER_2";
		}
		else if (title == TITLE.CHAPTER_3)
		{
			return "TITLE_CHAPTER_3";
		}
		else if (title == TITLE.INTERLUDE)
		{
			return "TITLE_INTERLUDE";
		}
		else if (title == TITLE.CHAPTER_4)
		{
			return "TITLE_CHAPTER_4";
		}
		else if (title == TITLE.OUTRO)
		{
			return "TITLE_OUTRO";
		}
		// The ability titles are matched after the chapter chain and map to ids of their own. Any
		// TITLE value not listed returns NO_TITLE.
		if (title == TITLE.TRUST_ABILITY_EMBRACED)
		{
			return "D27_TRUST_ABILITY";
		}
		else if (title == TITLE.TRANSITION_ABILITY_EMBRACED)
		{
			return "D27_TRANSITION_ABILITY";
		}
		else if (title == TITLE.COMPANIONSHIP_VALUE_EMBRACED)
		{
			return "D27_COMPANIONSHIP_ABILITY";
		}
		return "NO_TITLE";
	}
	
	public string GetDialogueId (LEVEL level)
	{
		// Each level is turned into a TITLE and resolved through the overload above. A level not
		// listed here returns NO_TITLE without reaching it.
		if (level == LEVEL.INTRO)
		{
			return GetDialogueId(TITLE.INTRO);		
		}
		else if (level == LEVEL.LEVEL_1)
		{
			return GetDialogueId(TITLE.CHAPTER_1);		
		}
		else if (level == LEVEL.LEVEL_2)
		{
			return GetDialogueId(TITLE.CHAPTER_2);		
		}
		else if (level == LEVEL.LEVEL_3)
		{
			return GetDialogueId(TITLE.CHAPTER_4);		
		}
		else if (level == LEVEL.LEVEL_4)
		{
			return GetDialogueId(TITLE.CHAPTER_3);		
		}
		else if (level == LEVEL.LEVEL_5)
		{
			return GetDialogueId(TITLE.INTERLUDE);		
		}
		else if (level == LEVEL.LEVEL_6)
		{
			return GetDialogueId(TITLE.CHAPTER_4);		
		}
		else if (level == LEVEL.LEVEL_7)
		{
			return GetDialogueId(TITLE.OUTRO);		
		}
		return "NO_TITLE";
	}
	
	void Update ()
	{
	}
}
