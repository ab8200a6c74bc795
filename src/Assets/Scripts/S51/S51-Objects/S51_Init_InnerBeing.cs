/*
 * Sets up the interlude when triggered: it blocks the scene fade-out, locks the inventory, closes
 * the cinematic mask, sets the player camera's far clip to 30 and makes it active, clears the S30
 * key flag, starts the intro coroutine and reports analytics progress.
 */
using UnityEngine;
using WELVEREX.MindPalace;
using System.Collections;

[AddComponentMenu ("Behaviours/S51-Mind Palace/S51_Init_InnerBeing")]
public class S51_Init_InnerBeing : InteractiveObjectBehaviour {

	public override void Behave(){
		Engine.GetSceneManager().PreventFadeOut();
		Engine.GetInventory().LockInventory();
		Engine.GetCameraManager().CinematicMaskClose();
		Engine.GetPlayerCamera().farClipPlane =30f;
		Engine.SetActiveCamera(Engine.GetPlayerCamera());

		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S30_KEY_TAKEN);

		StartCoroutine(IntrludeIntro());

		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Interlude_InterludeBegin);
	}

	/// <summary>
	/// Shows the title for 3 s, pauses 2 s, runs a one-second white fade, and re-enables touch 6 s
	/// after starting.
	/// </summary>
	IEnumerator IntrludeIntro(){
		Brisatec.UI.SuperTitle.Show("TITLE_INTERLUDE", Color.black);
		yield return new WaitForSeconds(3f);
		Brisatec.UI.SuperTitle.Hide();
		yield return new WaitForSeconds (2f);
		Engine.GetCameraManager().FadeOut(Color.white, 1);
		yield return new WaitForSeconds (1f);
		Engine.SetTouchEnabled(true);
	}
}
