/*
 * Plays the intro comic as one timed coroutine that ends by calling comicInterface.Behave. Start
 * hides every dialog box and every non-null panel renderer. The coroutine then shows panels,
 * localized dialog boxes and camera moves in order. Each panel swap happens between FadeInBlack
 * and FadeOutBlack, after waiting the fade duration, so the change is hidden behind black. The
 * panel and texture arrays are indexed by PANEL values and need five entries each; dialogBox needs
 * four and dialogBoxTransform eight.
 */
using UnityEngine;
using System.Collections;

public class ComicIntroSequence : MonoBehaviour {
	enum PANEL {P1_DAWN, P2_SKY, P2_ROCK, P3_HOUSES, P4_DOOR};

	public ComicInterface 		comicInterface;

	public ComicCameraManager 	ccManager;
	public ComicCameraManager 	ccSkyManager;

	public GameObject[] 	panel;
	public Texture2D[] 		texture;

	public Transform[] 		dialogBoxTransform;
	public ComicDialogBox[] dialogBox;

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
	
	IEnumerator SequentialBehaviour2 () {

		// Opens on the first panel with the camera at the origin and size 10, then zooms in to
		// size 5 over the 10 seconds waited below.
		ccManager.SetPosition(Vector3.zero);
		ccManager.SetZoom(10);

		dialogBox[(int)PANEL.P1_DAWN].Pop("DC1_1", dialogBoxTransform[(int)PANEL.P1_DAWN]);	

		panel[(int)PANEL.P1_DAWN].GetComponent<MeshRenderer>().enabled 		= true;
		panel[(int)PANEL.P1_DAWN].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P1_DAWN];
		ccManager.ZoomCamera(5, 10);

		yield return new WaitForSeconds (10);

		Engine.GetCameraManager().FadeInBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());

		// Both cameras are repositioned while the screen is black.
		ccManager.SetPosition(new Vector3(0, -3, 0));
		ccSkyManager.SetPosition(new Vector3(0, 91, 0));

		panel[(int)PANEL.P1_DAWN].GetComponent<MeshRenderer>().enabled 		= false;
		panel[(int)PANEL.P2_SKY].GetComponent<MeshRenderer>().enabled 			= true;
		panel[(int)PANEL.P2_SKY].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P2_SKY];
		panel[(int)PANEL.P2_ROCK].GetComponent<MeshRenderer>().enabled 		= true;
		panel[(int)PANEL.P2_ROCK].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P2_ROCK];

		// The four dialog boxes are reused as slots by PANEL ordinal, each placed at a different
		// dialogBoxTransform entry.
		dialogBox[(int)PANEL.P1_DAWN].Pop("DC1_2", dialogBoxTransform[(int)PANEL.P2_SKY]);
		dialogBox[(int)PANEL.P2_SKY].Pop("DC1_3", dialogBoxTransform[(int)PANEL.P2_ROCK]);
		dialogBox[(int)PANEL.P2_ROCK].Pop("DC1_4", dialogBoxTransform[(int)PANEL.P3_HOUSES]);
		dialogBox[(int)PANEL.P3_HOUSES].Pop("DC1_5", dialogBoxTransform[(int)PANEL.P4_DOOR]);

		yield return new WaitForSeconds (FADE_DELAY);
		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());

		// Zooms out to 12 while both cameras pan up for 20 seconds: the main camera from y −3 to
		// 35 and the sky camera from 91 to 109. The second wait holds the view 10 more seconds.
		ccManager.ZoomCamera(12, 20);
		ccManager.MoveCamera(new Vector3(0, 35, 0), 20);
		ccSkyManager.MoveCamera(new Vector3(0, 109, 0), 20);
		yield return new WaitForSeconds (20);
		yield return new WaitForSeconds (10);

		Engine.GetCameraManager().FadeInBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());

		ccManager.SetPosition(Vector3.zero);
		ccManager.SetZoom(10);

		// P4_DOOR + 1 to + 3 reach entries 5 to 7 of dialogBoxTransform, past PANEL's range.
		dialogBox[(int)PANEL.P1_DAWN].Pop("DC1_6", dialogBoxTransform[(int)PANEL.P4_DOOR + 1]);
		dialogBox[(int)PANEL.P2_SKY].Pop("DC1_7", dialogBoxTransform[(int)PANEL.P4_DOOR + 2]);  
		dialogBox[(int)PANEL.P2_ROCK].Pop("DC1_8", dialogBoxTransform[(int)PANEL.P4_DOOR + 3]);
		dialogBox[(int)PANEL.P3_HOUSES].Hide();

		panel[(int)PANEL.P2_SKY].GetComponent<MeshRenderer>().enabled 		= false;
		panel[(int)PANEL.P2_ROCK].GetComponent<MeshRenderer>().enabled 		= false;

		panel[(int)PANEL.P3_HOUSES].GetComponent<MeshRenderer>().enabled 		= true;
		panel[(int)PANEL.P3_HOUSES].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P3_HOUSES];
		panel[(int)PANEL.P4_DOOR].GetComponent<MeshRenderer>().enabled 		= true;
		panel[(int)PANEL.P4_DOOR].GetComponent<MeshRenderer>().material.mainTexture 	= texture[(int)PANEL.P4_DOOR];

		yield return new WaitForSeconds (FADE_DELAY);
		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());
		yield return new WaitForSeconds (5);

		// Pans right to x 50 over 20 seconds and waits 2 extra seconds. It then zooms to 3 while
		// lowering to y −2.7 over 10 seconds, before leaving the comic.
		ccManager.MoveCamera(new Vector3(50, 0, 0), 20);
		yield return new WaitForSeconds (22);
		ccManager.ZoomCamera(3, 10);
		ccManager.MoveCamera(new Vector3(50, -2.7f, 0), 10);
		yield return new WaitForSeconds (10);
		comicInterface.Behave();

		yield return null;
	}
}
