/*
 * Shows and hides the planetarium's four fading meshes and returns the fade time for callers to
 * wait on. Awake hides all four at once. ShowPlanetarium fades in the first mesh every time, and
 * each of the others only when its constellation has appeared and its stone is not yet charged.
 * HidePlanetarium fades all four out.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22PlanetariumBehaviour")]
public class S22PlanetariumBehaviour : MonoBehaviour 
{
	public FadeMeshFX[] fadeMeshFX;
	public float fadeDuration = 1.0f;

	void Awake()
	{
		// The array must hold at least four entries, or these index accesses throw.
		fadeMeshFX[0].HideInstantly();
		fadeMeshFX[1].HideInstantly();
		fadeMeshFX[2].HideInstantly();
		fadeMeshFX[3].HideInstantly();
	}

	public float ShowPlanetarium()
	{	
		fadeMeshFX[0].FadeIn(fadeDuration);

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE) 
		   && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_PLANETARIUM_TRANSITION_STONE_CHARGED))
		{
			fadeMeshFX[1].FadeIn(fadeDuration);
		}
		
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_TRUST_CONSTELLATION_APPEARED) 
		   && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_PLANETARIUM_TRUST_STONE_CHARGED))
		{
			fadeMeshFX[2].FadeIn(fadeDuration);
		}
		
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE) 
		   && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_PLANETARIUM_COMPANIONSHIP_STONE_CHARGED))
		{
			fadeMeshFX[3].FadeIn(fadeDuration);
		}
		
		return fadeDuration;
	}

	public float HidePlanetarium()
	{	
		fadeMeshFX[0].FadeOut(fadeDuration);
		fadeMeshFX[1].FadeOut(fadeDuration);
		fadeMeshFX[2].FadeOut(fadeDuration);
		fadeMeshFX[3].FadeOut(fadeDuration);
		
		return fadeDuration;
	}
}
