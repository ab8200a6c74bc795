/*
 * Plays a second comic sequence as one timed coroutine and ends by moving the task manager to the
 * next level. Start hides every dialog box and non-null panel. The coroutine then repeats one
 * pattern: fade to black, wait the fade duration, reset the camera to the origin at size 9, pop
 * the next line in dialog box 0, swap panels, start a 10-second zoom to size 10, and fade back
 * out. Only dialogBox[0] is used; panel and texture need seven entries indexed by PANEL, and
 * dialogPivot needs two.
 */
using UnityEngine;
using System.Collections;

public class ComicMissingUSequence : MonoBehaviour {
	enum PANEL {P0_KNOCK, P1_HOUSES, P2_HOUSES, P3_HOUSES, P4_HOUSES, P5_ROCK, P5_SKY};

	public ComicInterface 		comicInterface;

	public ComicCameraManager 	ccManager;
	public ComicCameraManager 	ccSkyManager;

	public GameObject[] 	panel;
	public Texture2D[] 		texture;

	public Transform[] 		dialogBoxTransform;
	public ComicDialogBox[] dialogBox;
	public Transform[] 		dialogPivot;

	const float FADE_DELAY = 0.2f;

	// Use this for initialization
	void Start () {

		foreach (ComicDialogBox cdb in dialogBox)
		{
			cdb.Hide();
		}
		foreach (GameObject g in panel)
		{
			if (g != null)
			{
				g.GetComponent<MeshRenderer>().enabled = false;
			}
		}
		StartCoroutine(SequentialBehaviour2());
	}	
	
	IEnumerator SequentialBehaviour2() {
		ccManager.SetPosition(Vector3.zero);
		ccManager.SetZoom(10);

		// Places the sky camera at y 109 and size 10; the same values are set again before the
		// final panel.
		ccSkyManager.SetPosition(new Vector3(0, 109, 0));
		ccSkyManager.SetZoom(10);

		panel[(int)PANEL.P0_KNOCK].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P0_KNOCK];
		panel[(int)PANEL.P0_KNOCK].GetComponent<MeshRenderer>().enabled 		= true;
		yield return new WaitForSeconds (3);

		Engine.GetCameraManager().FadeInBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());

		ccManager.SetPosition(Vector3.zero);
		ccManager.SetZoom(9);
		dialogBox[(int)PANEL.P0_KNOCK].Pop("DC3_1", dialogBoxTransform[(int)PANEL.P0_KNOCK]);

		panel[(int)PANEL.P0_KNOCK].GetComponent<MeshRenderer>().enabled 		= false;
		panel[(int)PANEL.P1_HOUSES].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P1_HOUSES];
		panel[(int)PANEL.P1_HOUSES].GetComponent<MeshRenderer>().enabled 		= true;
		// The zoom from 9 to 10 starts while the screen is still black and keeps running after the
		// fade out, which begins 1.2 seconds later.
		ccManager.ZoomCamera(10, 10);

		yield return new WaitForSeconds (1.2f);

		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());
		yield return new WaitForSeconds (7);

		Engine.GetCameraManager().FadeInBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());

		ccManager.SetPosition(Vector3.zero);
		ccManager.SetZoom(9);
		dialogBox[(int)PANEL.P0_KNOCK].Pop("DC3_2", dialogBoxTransform[(int)PANEL.P1_HOUSES]);

		panel[(int)PANEL.P1_HOUSES].GetComponent<MeshRenderer>().enabled 	= false;
		panel[(int)PANEL.P2_HOUSES].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P2_HOUSES];
		panel[(int)PANEL.P2_HOUSES].GetComponent<MeshRenderer>().enabled 		= true;
		ccManager.ZoomCamera(10, 10);

		// The pause before fading out grows with each panel: 1.2, then 1.7, then 2.45 seconds.
		yield return new WaitForSeconds (1.7f);
		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());
		yield return new WaitForSeconds (9);

		Engine.GetCameraManager().FadeInBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());

		ccManager.SetPosition(Vector3.zero);
		ccManager.SetZoom(9);
		dialogBox[(int)PANEL.P0_KNOCK].Pop("DC3_3", dialogBoxTransform[(int)PANEL.P2_HOUSES]);

		panel[(int)PANEL.P2_HOUSES].GetComponent<MeshRenderer>().enabled 	= false;
		panel[(int)PANEL.P3_HOUSES].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P3_HOUSES];
		panel[(int)PANEL.P3_HOUSES].GetComponent<MeshRenderer>().enabled 		= true;
		panel[(int)PANEL.P4_HOUSES].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P4_HOUSES];
		panel[(int)PANEL.P4_HOUSES].GetComponent<MeshRenderer>().enabled 		= true;
		ccManager.ZoomCamera(10, 10);

		yield return new WaitForSeconds (2.45f);
		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());
		yield return new WaitForSeconds (3);

		// Pans right to x 38 over 15 seconds. The balloon below appears 12 seconds in, while the
		// pan is still running, and a 10-second zoom to 9 starts with it.
		ccManager.MoveCamera(new Vector3(38, 0, 0), 15);
		yield return new WaitForSeconds (12);

		// Auto-hide is disabled before each Pop, and the balloon is placed at a dialogPivot entry
		// as seen through ccManager's camera.
		Engine.GetDialogBallon().AutoHideDisable();
		Engine.GetDialogBallon().Pop("DC3_4", dialogPivot[0], ccManager.GetComponent<Camera>(), false);
		ccManager.ZoomCamera(9, 10);

		yield return new WaitForSeconds (6);

		Engine.GetCameraManager().FadeInBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());

		ccManager.SetPosition(new Vector3(0, 53, 0));		
		ccManager.SetZoom(5);

		ccSkyManager.SetPosition(new Vector3(0, 109, 0));
		ccSkyManager.SetZoom(10);

		panel[(int)PANEL.P3_HOUSES].GetComponent<MeshRenderer>().enabled 		= false;
		panel[(int)PANEL.P4_HOUSES].GetComponent<MeshRenderer>().enabled 		= false;

		panel[(int)PANEL.P5_SKY].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P5_SKY];
		panel[(int)PANEL.P5_SKY].GetComponent<MeshRenderer>().enabled 			= true;
		panel[(int)PANEL.P5_ROCK].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P5_ROCK];
		panel[(int)PANEL.P5_ROCK].GetComponent<MeshRenderer>().enabled 		= true;

		dialogBox[(int)PANEL.P0_KNOCK].Hide();

		Engine.GetDialogBallon().AutoHideDisable();
		Engine.GetDialogBallon().Pop("DC3_5", dialogPivot[1], ccManager.GetComponent<Camera>(), false);
		// Zooms the main camera out from 5 to 17 and the sky camera in from 10 to 8, both over 3
		// seconds, starting just before the fade out.
		ccManager.ZoomCamera(17, 3);
		ccSkyManager.ZoomCamera(8, 3);
		yield return new WaitForSeconds (FADE_DELAY);
		Engine.GetCameraManager().FadeOutBlack();
		// The 10-second hold starts as the fade out begins, and NextLevel then ends the sequence.
		yield return new WaitForSeconds (10);
		Engine.GetTaskManager().NextLevel();

		yield return null;
	}
}
