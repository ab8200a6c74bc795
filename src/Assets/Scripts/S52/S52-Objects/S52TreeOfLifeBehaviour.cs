/*
 * Plays the Tree of Life cinematic. TreeOfLifeCinematic runs three camera shots with music, a
 * background colour change and a light fade-in, and it starts Narrator, which shows timed narrator
 * lines and swaps in the room. Start adds two LerpAnimation components, and Update copies their
 * current values into the tree light's intensity and the ambient light while each is animating.
 * Once the last shot ends, the tree is removed and control returns to the player.
 */
using UnityEngine;
using System.Collections;
using Brisatec;
using Brisatec.UI;

/// <summary>
/// This Behaviour controls the instance of the 'Tree of Life' inside 'Grace Room'
/// </summary>
[AddComponentMenu ("Behaviours/S52-Mind Palace/S52TreeOfLifeBehaviour")]
public class S52TreeOfLifeBehaviour : MonoBehaviour {

	//DATA
	public S51CameraProperties bgCameraProperties;
	public Color cameraBGColor;
	public Color ambientLightColor;

	//CAMERAS CINEMATIC
	public CinematicCameraController cccTree1;
	public CinematicCameraController cccTree2;
	public CinematicCameraController cccRoom;

	//SCENE OBJECTS
	public GameObject ghostScene;
	public GameObject tree;
	public Light treeLgiht;

	//AUDIO
	public AudioClip interludeAudioClip;
	
	//ROOM
	public GameObject room;
	public Transform miiRoomLocation;

	//UI
	[SerializeField]
	private NarratorUI[] m_NarratorUI;
	/// <summary>
	/// Added at Start; Update reads their currentValue only while isAnimate is true.
	/// </summary>
	private LerpAnimation lightLerp;
	private LerpAnimation ambientLerp;

	private readonly float LIGHT_INTENSITY = 0.59f;
	private readonly float AMBIENT_COLOR_H = 343;
	private readonly float AMBIENT_COLOR_S = 103f / 255f;

	void Start(){
		lightLerp = treeLgiht.gameObject.AddComponent<LerpAnimation>();
		ambientLerp = gameObject.AddComponent<LerpAnimation>();
		// The tree mesh stays hidden until the cinematic reaches its lighting step.
		tree.GetComponent<MeshRenderer>().enabled = false;
	}

	/// <summary>
	/// Receives the narrator lines and show them at specific moments.
	/// </summary>
	private IEnumerator Narrator(){
		Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled);

		m_NarratorUI[0].Show("D51_NARRATOR_1", null);
		yield return new WaitForSeconds(3f);
		m_NarratorUI[1].Show("D51_NARRATOR_2", null);
		yield return new WaitForSeconds(5f);
		m_NarratorUI[0].Hide();
		m_NarratorUI[1].Hide();
		yield return new WaitForSeconds(1f);

		m_NarratorUI[2].Show("D51_NARRATOR_3", null);
		yield return new WaitForSeconds(1f);

		room.SetActive(true);
		Engine.GetCharacterMotor().Locate(miiRoomLocation);
		Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(2f);

		m_NarratorUI[3].Show("D51_NARRATOR_4", null);
		yield return new WaitForSeconds(7f);
		m_NarratorUI[2].Hide();
		m_NarratorUI[3].Hide();
	}


	/// <summary>
	/// This coroutine behave like a cinematic showing a few steps to the 
	/// gamer.
	/// </summary>
	public IEnumerator TreeOfLifeCinematic(){

		//Black Camera Shot 1
		yield return new WaitForSeconds(1f);
		// Each shot is followed by a wait equal to its own duration field, so the shots run back
		// to back.
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccTree1);

		yield return new WaitForSeconds(cccTree1.duration);


		yield return new WaitForSeconds(1f);
		WELVEREX_MusicManager.PlayForegroundMusic(interludeAudioClip, 0.6f);

		//Change camera background
		yield return new WaitForSeconds(0.1f);
		// The background changes before the ghost scene is disabled and the tree is revealed.
		bgCameraProperties.SetBGColor(cameraBGColor, ambientLightColor);

		//Scene Lights
		ghostScene.SetActive(false);
		tree.GetComponent<MeshRenderer>().enabled = true;
		treeLgiht.intensity = 0;
		treeLgiht.enabled = true;


		yield return new WaitForSeconds(2f);

		StartCoroutine(Narrator());

		// The light rises from 0 to 0.59 over 19 s, but shot 2 starts after 17 s, so the light
		// keeps rising for its first 2 s; Narrator lasts 19 s and likewise ends 2 s into that
		// shot.
		lightLerp.SmoothStep(0, LIGHT_INTENSITY, 19f);

		//Black Camera Shot 2
		yield return new WaitForSeconds(17f);

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccTree2);

		yield return new WaitForSeconds(cccTree2.duration);
		
		//Black Camera Shot 3
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccRoom);
		
		yield return new WaitForSeconds(cccRoom.duration);


		tree.SetActive(false);
		treeLgiht.enabled = false;

		// Reached 21.1 s plus the three shot durations after the coroutine starts, and only then
		// are control and touch returned.
		Engine.LockGameplayCamera();
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	private void Update(){
		if(lightLerp.isAnimate){
			treeLgiht.intensity = lightLerp.currentValue;
		}

		if(ambientLerp.isAnimate){
			// Only the brightness value is animated; hue 343 and saturation 103/255 stay fixed and
			// alpha is 0.
			RenderSettings.ambientLight = WELVEREX_ColorConverter.ColorFromHSV(AMBIENT_COLOR_H, AMBIENT_COLOR_S, ambientLerp.currentValue, 0f);
		}
	}
}
