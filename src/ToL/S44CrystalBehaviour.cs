/*
 * Crystals must be tapped in order of their index. Tapping the current crystal discharges it,
 * plays the camera move to the next crystal and advances the shared static index. When the current
 * crystal has index 4, the init behaviour's outro runs instead. Tapping any other crystal only
 * makes it flash, and touch comes back after the flash.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "Behaviours/S44-Place Of Birth/S44CrystalBehaviour" )]
public class S44CrystalBehaviour : InteractiveObjectBehaviour 
{
	public int crystalIndex;
	public CinematicCameraController cccNextCrystal;
	
	public Color colorBegin;
	public Color colorGlow;
	public Color colorFade;
	
	public ParticleSystem crystalPS;
	
	public S44_Init_PlaceOfBirth initBehaviour;
	
	/// <summary>
	/// Shared by all crystals and reset to 0 by each crystal's Start.
	/// </summary>
	private static int currentCrystalIndex;
	
	private ColorLerpAnimation colorLerpFX;
	private AudioSource crystalAudioSource;
	
	private bool isCharged = true;
		
	void Start()
	{
		currentCrystalIndex = 0;
		colorLerpFX = GetComponent< ColorLerpAnimation >();
		colorLerpFX.SetColor( colorBegin );
		
		crystalAudioSource = GetComponent< AudioSource >();
	}
	
	public override void Behave()
	{
		if( crystalIndex == currentCrystalIndex )
		{
			if( currentCrystalIndex == 4 )
			{
				Engine.SetTouchEnabled( false );
				
				StartCoroutine( Outro() );
			}
			else
			{
				Engine.SetTouchEnabled( false );
				
				StartCoroutine( GoToNextCrystal() );
			}
		}
		else if( isCharged )
		{
			Engine.SetTouchEnabled( false );
			
			StartCoroutine( GlowCrystal() );	
		}			
	}
	
	/// <summary>
	/// Flashes to the glow colour for 0.2 s, returns for 0.2 s, then fades over 0.6 s; SetColor
	/// after each wait snaps to the exact target before the next lerp.
	/// </summary>
	IEnumerator UnchargeCrystal()
	{
		crystalAudioSource.Play();
		
		crystalPS.Play();
		colorLerpFX.ColorLerp( colorGlow, 0.2f );

		yield return new WaitForSeconds( 0.2f );	

		colorLerpFX.SetColor( colorGlow );
		colorLerpFX.ColorLerp( colorBegin, 0.2f );
		
		yield return new WaitForSeconds( 0.2f );
		
		colorLerpFX.SetColor( colorBegin );
		colorLerpFX.ColorLerp( colorFade, 0.6f );
	}
	
	IEnumerator GlowCrystal()
	{
		colorLerpFX.ColorLerp( colorGlow, 0.2f );

		yield return new WaitForSeconds( 0.2f );	

		colorLerpFX.SetColor( colorGlow );
		colorLerpFX.ColorLerp( colorBegin, 0.2f );
		
		yield return new WaitForSeconds( 0.2f );
		
		colorLerpFX.SetColor( colorBegin );	
		
		Engine.SetTouchEnabled( true );
	}
	
	IEnumerator GoToNextCrystal()
	{
		StartCoroutine( UnchargeCrystal() );
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccNextCrystal );
			
		// The index advances right away, so the next crystal is the valid target while the camera
		// is still moving.
		currentCrystalIndex++;
		
		// Touch returns halfway through the camera move.
		yield return new WaitForSeconds( cccNextCrystal.duration / 2 );	
		
		Engine.SetTouchEnabled( true );
	}
	
	IEnumerator Outro()
	{
		StartCoroutine( UnchargeCrystal() );
		// The outro receives the camera move's duration.
		StartCoroutine( initBehaviour.Outro( cccNextCrystal.duration ) );
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccNextCrystal );
			
		yield return new WaitForSeconds( cccNextCrystal.duration );	
		
		// The index becomes 5, so no crystal matches it any more and further taps only flash.
		currentCrystalIndex++;
	}
	
	void Update()
	{
		
	}
}
