/*
 * Plays a pop-up effect for a newly added inventory item on this object's sprite. Start attaches a
 * scale tween and an alpha tween. The coroutine drives both tweens in two halves, and Update
 * copies the alpha tween's value into the sprite colour each frame while it runs.
 */
using UnityEngine;
using System.Collections;

public class WELVEREX_InventoryAddItemAnim : MonoBehaviour {

	private TransformLerpAnimation	tranformScaleAnim ;
	private LerpAnimation			lerpAlphaAnim ;
	private SpriteRenderer			thisSpriteRenderer;

	// Use this for initialization
	void Start () {

		tranformScaleAnim = gameObject.AddComponent<TransformLerpAnimation>() ;
		tranformScaleAnim._transform = transform ;
		tranformScaleAnim.smooth = true ;
		tranformScaleAnim.tranformType = TransformLerpAnimation.TRANSFORM_TYPE.SCALE ;
		
		lerpAlphaAnim = gameObject.AddComponent<LerpAnimation>() ;
		
		thisSpriteRenderer = GetComponent<SpriteRenderer>() ;
		
		thisSpriteRenderer.color = new Color( 1.0f , 1.0f , 1.0f , 0.0f ) ;

	}

	/// <summary>
	/// Returns the duration so callers can wait for the whole effect to finish.
	/// </summary>
	public float AddItemAnimation ( Sprite sprite , float duration ) {

		StartCoroutine ( AddItemAnimationCoroutine ( sprite , duration ) ) ;

		return duration ;

	}

	IEnumerator AddItemAnimationCoroutine ( Sprite sprite , float duration ) {

		thisSpriteRenderer.color = new Color( 1.0f , 1.0f , 1.0f , 0.0f ) ;
		thisSpriteRenderer.enabled = true ;

		thisSpriteRenderer.sprite = sprite ;

		// With a duration of 1.2, the sprite fades in over 0.4 s while it grows from 0.1 to 1 over
		// 0.6 s.
		lerpAlphaAnim.SmoothStep ( 0.0f , 1.0f , ( duration / 3.0f ) ) ;

		tranformScaleAnim.Lerp ( Vector3.one * 0.1f , Vector3.one * 1.0f , ( duration / 2.0f ) ) ;

		yield return new WaitForSeconds ( duration / 2.0f ) ;

		lerpAlphaAnim.SmoothStep ( 1.0f , 0.0f , ( duration / 2.0f ) ) ;

		// Starts from the current scale rather than 1, in case the growth tween has not fully
		// settled. Fading out and shrinking to 0.8 both take the second half of the duration.
		tranformScaleAnim.Lerp ( transform.localScale , Vector3.one * 0.8f , ( duration / 2.0f ) ) ;

		yield return new WaitForSeconds ( duration / 2.0f ) ;

		// Alpha is reset before the renderer is hidden so the next play starts fully transparent.
		thisSpriteRenderer.color = new Color( 1.0f , 1.0f , 1.0f , 0.0f ) ;
		thisSpriteRenderer.enabled = false ;
	}

	// Update is called once per frame
	void Update () {

		if ( lerpAlphaAnim.isAnimate == true ) {
			thisSpriteRenderer.color = new Color( 1.0f , 1.0f , 1.0f , lerpAlphaAnim.currentValue ) ;
		}

	}
}
