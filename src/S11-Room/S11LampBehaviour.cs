/*
 * Toggles the lamp through the S11_LAMP_ON flag, its animation and the scene lightmaps. Init is
 * called by RoomInit on entry: it tints the window, snaps the animation to match the flag and
 * applies the lightmap. A tap plays the switch sound, flips the flag and plays the animation
 * forward or with the true argument. Halfway through the animation it swaps the lightmap, then
 * saves and re-enables touch.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11LampBehaviour" ) ]
[ RequireComponent( typeof( InteractiveObject ) ) ]
public class S11LampBehaviour : InteractiveObjectBehaviour
{
	public static class SceneLightState
	{
		/// <summary>
		/// Passed to ApplyLightSettings as the lighting index: 0 for off, 1 for on.
		/// </summary>
		public static int LightOff = 0;
		public static int LightOn = 1;
	}

	private static string lampOnAnimation = "lamp-on";

	[ SerializeField ]
	private MeshRenderer windowMeshRenderer;

	[ SerializeField ]
	private AudioSource lightSwitchAudioSource;

	private readonly Color WINDOW_DAWN_COLOR = new Color( 1.0f, 0.59607846f, 0.16078432f, 0.83137256f );

	private bool behaveIsDone = true;

	public void Init()
	{
		// Reading .material gives this renderer its own material instance, so the dawn tint
		// changes only this window.
		windowMeshRenderer.material.SetColor( "_TintColor", WINDOW_DAWN_COLOR );

		if( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_LAMP_ON ) )
		{
			AnimationManager.SetAnimationToEndFrame( gameObject, lampOnAnimation );
		}
		else
		{
			AnimationManager.SetAnimationToFirstFrame( gameObject, lampOnAnimation );
		}

		LightmapSwitch();
	}

	public override void Behave()
	{
		if( behaveIsDone && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;
			StartCoroutine( SequentialBehave() );
		}
	}

	private IEnumerator SequentialBehave()
	{
		// Yielding the nested coroutine delays the save until the lightmap has switched.
		yield return StartCoroutine( SwitchLight() );

		IOManager.SaveGame();

		behaveIsDone = true;
		Engine.SetTouchEnabled( true );

		yield return null;
	}

	public IEnumerator SwitchLight()
	{
		lightSwitchAudioSource.pitch = Random.Range( 1.0f, 1.5f );
		lightSwitchAudioSource.Play();

		// The flag is flipped before the wait, so LightmapSwitch reads the new state.
		if( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_LAMP_ON ) )
		{
			Engine.GetGameObjectsState().UnsetState( FLAG_STATE_ID.S11_LAMP_ON );
			AnimationManager.PlayAnimation( gameObject, lampOnAnimation, true );
		}
		else
		{
			Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S11_LAMP_ON );
			AnimationManager.PlayAnimation( gameObject, lampOnAnimation );
		}

		// With a 1 s clip the lightmap changes at 0.5 s, midway through the switch motion.
		yield return new WaitForSeconds( GetComponent< Animation >()[ lampOnAnimation ].length / 2.0f );

		LightmapSwitch();
	}

	private void LightmapSwitch()
	{
		if( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_LAMP_ON ) )
		{
			WELVEREX.FX.Lighting.LightmapManager.ApplyLightSettings( SceneLightState.LightOn );
		}
		else
		{
			WELVEREX.FX.Lighting.LightmapManager.ApplyLightSettings( SceneLightState.LightOff );
		}
	}
}
