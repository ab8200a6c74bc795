/*
 * Makes the object pulse in scale when tapped and can pass the tap on to another behaviour, either
 * at once or after animationDuration. Start adds the animation and fade components that the other
 * methods use, so Behave, FadeIn, FadeOut and HideInstantly depend on Start having run first.
 */
using UnityEngine;
using System.Collections;

public class WELVEREX_ButtonUIBehaviour : InteractiveObjectBehaviour {

    public bool animateTap = true;
    public float scaleEffect = 1.3f;
    public float animationDuration = 0.4f;

    public float fadeDuration = 0.4f;
    public bool hideAtStart = false;

    public InteractiveObjectBehaviour tapActionBehaviour;

    public bool actionAfterAnimation = false;

    private TransformLerpAnimation scaleAnim;
    private float originalScale;
    private FadeMeshFX fadeMeshFX;

    void Start()
    {
        scaleAnim = gameObject.AddComponent<TransformLerpAnimation>();
        scaleAnim._transform = this.transform;
        scaleAnim.tranformType = TransformLerpAnimation.TRANSFORM_TYPE.SCALE;
        scaleAnim.smooth = true;
        scaleAnim.pingPong = true;

        if(GetComponent<WELVEREX_ScaleUIOptimisation>() != null)
        {
            originalScale = GetComponent<WELVEREX_ScaleUIOptimisation>().GetLocalScale();
        }
        else
        {
            // Only the x component is kept, and the pulse scales all three axes by it, so a
            // non-uniform scale becomes uniform after a tap.
            originalScale = transform.localScale.x;
        }  

        fadeMeshFX = gameObject.AddComponent<FadeMeshFX>();
        fadeMeshFX.thisSpriteRenderer = GetComponent<SpriteRenderer>();
        fadeMeshFX.thisCollider = GetComponent<Collider>();

        if(hideAtStart)
        {
            HideInstantly();
        }
    }

    public override void Behave()
    {
        // A tap that arrives while scaleAnim reports isAnimate is dropped, and so is its forwarded
        // action.
        if (scaleAnim.isAnimate)
            return;

        // With originalScale 2 and scaleEffect 1.3, this lerps from (2,2,2) to (2.6,2.6,2.6).
        scaleAnim.Lerp(Vector3.one * originalScale, Vector3.one * originalScale * scaleEffect, animationDuration);

        if (tapActionBehaviour != null)
            StartCoroutine(TapActionBehaviour());
    }

    IEnumerator TapActionBehaviour()
    {
        if (actionAfterAnimation)
            yield return new WaitForSeconds(animationDuration);

        tapActionBehaviour.Behave();

        yield return null;
    }

    public float FadeIn()
    {
        return fadeMeshFX.FadeIn(fadeDuration);
    }

    public float FadeOut()
    {
        return fadeMeshFX.FadeOut(fadeDuration);
    }

    public void HideInstantly()
    {
        fadeMeshFX.HideInstantly();
    }

}
