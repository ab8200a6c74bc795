/*
 * Stops current music, plays the assigned clip with a five-second fade-in, closes the cinematic
 * mask, makes the assigned camera active and enables touch.
 */
using UnityEngine;

namespace Brisatec.Gameplay
{
	public class GameADVMenuInit : InteractiveObjectBehaviour
	{
		[SerializeField]
	    private Camera activeCamera;

		[SerializeField]
	    private AudioClip musicClip;
		
		public override void Behave()
		{
			WELVEREX_MusicManager.StopAllMusic(3.0f);
			WELVEREX_MusicManager.PlayForegroundMusic(musicClip, 0.7f, 0.0f, 0.0f, true, true).FadeIn(5.0f);

			Engine.GetCameraManager().CinematicMaskClose();
		    Engine.SetActiveCamera(activeCamera);
		    Engine.SetTouchEnabled(true);
		}
	}
}
