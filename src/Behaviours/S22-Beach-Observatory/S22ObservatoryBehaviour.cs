/*
 * Takes the player to the observatory once the stone-fallen flag is set. A cinematic plays while
 * the fog colour blends toward fogColor over the cinematic's length, and then the character walks
 * a path. Finally the listed colliders are switched on or off and this object's own collider is
 * disabled. ChangeFog sets the state that Update uses to drive the blend.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22ObservatoryBehaviour")]
public class S22ObservatoryBehaviour : InteractiveObjectBehaviour 
{
	public CinematicCameraController cccObservatory;
	public CharacterMotionController pathObservatory;

	public Color fogColor;

	public Collider[] colliderToEnable;
	public Collider[] colliderToDisable;
	public bool enableOnAwake;

	private bool fogChange;
	private Color startFogColor;

	private float fogTimer, fogDuration;

	private bool behaveIsDone = true;
	
	private void Start()
	{
		if(enableOnAwake)
		{
			GetComponent<Collider>().enabled = true;
		}
	}

	public override void Behave ()
	{
		if (behaveIsDone)
		{
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_STONE_FALLEN))
			{	
				Engine.SetTouchEnabled(false);
				// Cleared so that repeat touches cannot start a second sequence; GoToObservatory
				// restores it at the end.
				behaveIsDone = false;
				StartCoroutine(GoToObservatory());
			}
			else
			{
				Engine.GetDialogBallon().Pop("D22_CANNOT_GO_TO_OBSERVATORY");
			}
		}
	}

	private IEnumerator GoToObservatory ()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccObservatory);
		ChangeFog(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathObservatory));

		CollidersUpdate();
		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
		Engine.GetCameraManager().CinematicMaskClose();
	}

	private void Update()
	{
		if(fogChange)
		{
			fogTimer += Time.deltaTime;
			// fogTimer/fogDuration is the blend fraction, and Color.Lerp clamps it at 1, so the
			// colour settles exactly on fogColor. At 1.5 s into a 3 s cinematic, for example, the
			// colour is halfway there.
			RenderSettings.fogColor = Color.Lerp(startFogColor,fogColor,fogTimer/fogDuration);
			if(fogTimer > fogDuration)
			{
				fogChange = false;
			}
		}
	}
	
	private void ChangeFog(float duration)
	{
		startFogColor = RenderSettings.fogColor;
		fogDuration = duration;
		fogTimer = 0f;
		fogChange = true;
	}
	
	private void CollidersUpdate()
	{
		for(int i =0; i< colliderToEnable.Length; i++)
		{
			colliderToEnable[i].enabled = true;
		}
		
		for(int i =0; i< colliderToDisable.Length; i++)
		{
			colliderToDisable[i].enabled = false;
		}
		
		GetComponent<Collider>().enabled = false;
	}
}
