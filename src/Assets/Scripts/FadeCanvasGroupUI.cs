/*
 * Fades a CanvasGroup's alpha between minAlphaValue and maxAlphaValue, either at once or over time
 * through a LerpAnimation component that it adds to its own GameObject on first use. Every public
 * entry point runs Init while lerpAnim is still null, so callers may use the component before
 * Start has run. The behaveIsDone flag lets only one timed fade run at a time. FadeIn, FadeOut and
 * Fade each start a coroutine that copies the animation's current value into the alpha every
 * frame, then sets the exact target and clears the flag. While a fade runs, the instant setters
 * and any further fade requests are ignored.
 */
using UnityEngine;
using System.Collections;

public class FadeCanvasGroupUI : MonoBehaviour {

	public CanvasGroup canvasGroup;
	public bool visible = false; //edit in inspector

    public float maxAlphaValue = 1.0f; //edit in inspector
    public float fadeDuration = 0.5f; //edit in inspector

    public float minAlphaValue; //edit in inspector
    public bool blocksRaycastsWhenVisible = true; //edit in inspector

    LerpAnimation lerpAnim;

    /// <summary>
    /// True while no timed fade is running; a fade sets it false when it starts, and its coroutine
    /// sets it back to true at the end.
    /// </summary>
    private bool behaveIsDone = true;

    void Start () {
        if (lerpAnim == null)
        {
            Init();
        }
    }

    void Init () {

        // Assigned before anything else so that the HideImmediately and ShowImmediately calls
        // below find lerpAnim set and do not call Init again.
        lerpAnim = gameObject.AddComponent<LerpAnimation>();

        if ( canvasGroup == null ){
			canvasGroup = GetComponent<CanvasGroup>();
		}

		if ( canvasGroup == null ){
			Debug.LogWarning("Canvas Group missing :: " + gameObject.name);
			return;
		}

		// Hiding first resets the alpha and raycast blocking; a panel marked visible then goes
		// straight to maxAlphaValue.
		HideImmediately();

		if ( visible ){
			ShowImmediately();
		}
	}

	public void HideImmediately(){

        if (lerpAnim == null)
        {
            Init();
        }

        // A running fade owns the alpha, so an instant change during it is dropped.
        if (!behaveIsDone)
        {
            return;
        }

        canvasGroup.alpha = minAlphaValue;

		// Raycast blocking is only changed when blocksRaycastsWhenVisible is set; otherwise the
		// CanvasGroup keeps its current value.
		if ( blocksRaycastsWhenVisible ){
			canvasGroup.blocksRaycasts = false;
		}
	}

	public void ShowImmediately(){

        if (lerpAnim == null)
        {
            Init();
        }

        if (!behaveIsDone)
        {
            return;
        }

        canvasGroup.alpha = maxAlphaValue;

		if ( blocksRaycastsWhenVisible ){
			canvasGroup.blocksRaycasts = true;
		}
	}

	public void FadeInUITrigger(){
		FadeIn();
	}

	public void FadeOutUITrigger(){
		FadeOut();
	}

    /// <summary>
    /// Returns the duration used, or -1 if a fade is already running.
    /// </summary>
    public float Fade(float value, float duration)
    {
        if (lerpAnim == null)
        {
            Init();
        }

        if (!behaveIsDone)
        {
            return (-1.0f);
        }

        behaveIsDone = false;

        // The duration is stored in fadeDuration, so later calls to FadeIn and the parameterless
        // FadeOut use it too.
        fadeDuration = duration;
        StartCoroutine(FadeCoroutine(value, fadeDuration));
        
        return fadeDuration;
    }

    IEnumerator FadeCoroutine(float value, float duration)
    {
        // The fade starts from the panel's current alpha, whatever set it.
        lerpAnim.SmoothStep(canvasGroup.alpha, value, duration);
        
        while (lerpAnim.isAnimate)
        {
            canvasGroup.alpha = lerpAnim.currentValue;
            yield return null;
        }

        // Sets the exact target, whatever value the last frame copied.
        canvasGroup.alpha = value;
        canvasGroup.blocksRaycasts = false;
        visible = true;
        behaveIsDone = true;
    }


    public float FadeIn () {

        if (lerpAnim == null)
        {
            Init();
        }

        if (!behaveIsDone)
        {
            return (-1.0f);
        }

        behaveIsDone = false;

        StartCoroutine(FadeInIEnumerator());

		return fadeDuration;
   }

    IEnumerator FadeInIEnumerator()
    {
        lerpAnim.SmoothStep(canvasGroup.alpha, maxAlphaValue, fadeDuration);
        while (lerpAnim.isAnimate)
        {
            canvasGroup.alpha = lerpAnim.currentValue;
            
            yield return null;
        }
        canvasGroup.alpha = maxAlphaValue;

        if (blocksRaycastsWhenVisible)
        {
            canvasGroup.blocksRaycasts = true;
        }

        visible = true;
        behaveIsDone = true;
    }

    public float FadeOut() {

        if (lerpAnim == null)
        {
            Init();
        }

        if (!behaveIsDone)
        {
            return (-1.0f);
        }

        behaveIsDone = false;

        StartCoroutine(FadeOutIEnumerator(fadeDuration));

        return fadeDuration;
	}

    public float FadeOut(float duration)
    {

        if (lerpAnim == null)
        {
            Init();
        }

        if (!behaveIsDone)
        {
            // When a fade is already running, this overload returns 0 rather than -1.
            return (0.0f);
        }

        behaveIsDone = false;

        StartCoroutine(FadeOutIEnumerator(duration));

        return duration;
    }

    IEnumerator FadeOutIEnumerator(float duration)
    {
        lerpAnim.SmoothStep(canvasGroup.alpha, minAlphaValue, duration);
        
        while (lerpAnim.isAnimate)
        {
            canvasGroup.alpha = lerpAnim.currentValue;
            yield return null;
        }

        canvasGroup.alpha = minAlphaValue;
        canvasGroup.blocksRaycasts = false;
        visible = true;
        behaveIsDone = true;
    }
}
