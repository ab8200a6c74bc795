/*
 * A click-through image gallery. Each Behave or NextFrame call fades out the current top image,
 * hides the next button, and after a delay shows one of two things. If images remain, the next
 * button comes back. Once every image is gone, the exit button and the background fade in. The
 * isAnimate flag of the TransformLerpAnimation created in Start gates NextFrame, so Start must run
 * before the first call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PromoGalleryBehaviour : InteractiveObjectBehaviour
{
		public float frameStep;
		public int numberOfFrames;

		public WELVEREX_ButtonUIBehaviour nextButtonUI;
		public WELVEREX_ButtonUIBehaviour exitButtonUI;

		public FadeMeshFX bgFadeMeshFX;
		public FadeMeshFX[] imageMeshFX;
		public float transitionDuration = 1.0f;

		private TransformLerpAnimation transitionAnim;


		private int currentFrameIndex;

		// Use this for initialization
		void Start ()
		{
				transitionAnim = gameObject.AddComponent<TransformLerpAnimation> ();
				transitionAnim.smooth = true;
				transitionAnim._transform = transform;
				transitionAnim.tranformType = TransformLerpAnimation.TRANSFORM_TYPE.POSITION;
				bgFadeMeshFX.HideInstantly ();

				// numberOfFrames is the image count plus one. With 3 images it is 4, and the exit
				// branch below fires once currentFrameIndex reaches 3.
				numberOfFrames = imageMeshFX.Length + 1;
				currentFrameIndex = 0;
		}

		public override void Behave ()
		{
				NextFrame ();
		}


		public void NextFrame ()
		{
				if (transitionAnim.isAnimate) {
						return;
				}
				if (currentFrameIndex < numberOfFrames && currentFrameIndex < imageMeshFX.Length) {
						imageMeshFX [currentFrameIndex].FadeOut (transitionDuration);
						currentFrameIndex++;
				}
				nextButtonUI.FadeOut ();
				// The wait is 0.4 s shorter than the fade, so with the default 1.0 s the buttons
				// return after 0.6 s.
				StartCoroutine (AfterTransitionBehaviour (transitionDuration - 0.4f));

		}

		protected IEnumerator AfterTransitionBehaviour (float waitDuration)
		{
				yield return new WaitForSeconds(waitDuration);
				if (currentFrameIndex == numberOfFrames - 1) {
						exitButtonUI.FadeIn ();
						bgFadeMeshFX.FadeIn (1.5f);
				} else {
						nextButtonUI.FadeIn ();
				}
		}
}
