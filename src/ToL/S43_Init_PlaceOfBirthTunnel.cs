/*
 * Starts the tunnel scene in one of two ways. With the leaf-mode flag set, the leaf camera takes
 * over the view and the audio listener, and the leaf animator starts its flight. Otherwise the
 * character walks in, two dialog lines play, and the scene changes back to the tree of life. Both
 * later branches run the same walk-in coroutine, so only the flag decides.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "Behaviours/S43-Place Of Birth Tunnel/S43_Init_PlaceOfBirthTunnel" )]
public class S43_Init_PlaceOfBirthTunnel : InteractiveObjectBehaviour 
{
	public S43LeafAnimatorBehaviour leafAnimatorBehaviour; 
	
	public GameObject leafRootNodeObject;
	public Camera leafCamera;
	
	public CinematicCameraController cccFromTreeOfLife;
	public CharacterMotionController pathFromTreeOfLife;
		
	public override void Behave()
	{	
		Engine.GetSceneManager().PreventFadeOut();
		
		Engine.SetActiveCamera( Engine.GetPlayerCamera() );
		
		if ( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S43_LEAF_MODE ) )
		{
			StartCoroutine( LeafIntro() );
		}
		else if( Engine.GetSceneManager().GetPrevScene() == SCENE.TREE_OF_LIFE )
		{
			StartCoroutine( MiiIntroFromTreeOfLife() );
		}
		else
		{
			StartCoroutine( MiiIntroFromTreeOfLife() );
		}
	}
	
	IEnumerator MiiIntroFromTreeOfLife()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		
		leafCamera.enabled = false;
		leafRootNodeObject.SetActive( false );
		
		Engine.GetCharacterMotor().Move( pathFromTreeOfLife );	
	
		yield return null;
		
		Engine.GetCameraManager().FadeOut();		
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccFromTreeOfLife );
		yield return new WaitForSeconds( cccFromTreeOfLife.duration );
		
		// Pop returns how long the line stays up, so each line is waited out before the next one.
		yield return new WaitForSeconds( Engine.GetDialogBallon().Pop( "D43_MIST_1" ) );
		yield return new WaitForSeconds( Engine.GetDialogBallon().Pop( "D43_MIST_2" ) );
		
		Engine.GetDialogBallon().Hide();
		
		Engine.GetSceneManager().ChangeScene( SCENE.TREE_OF_LIFE, LOCATION.DEFAULT_LOCATION, true );
	}
	
	IEnumerator LeafIntro()
	{
		// The audio listener follows the leaf camera so sound is heard from the leaf's position
		// during the flight.
		Engine.GetCameraManager().ParentAudioListenerToTransform( leafCamera.transform );
		
		Engine.SetActiveCamera( leafCamera );
		Engine.GetPlayerCamera().enabled = false;
	
		yield return null;
		
		Engine.GetCameraManager().FadeOut();
						
		Engine.GetCameraManager().CinematicMaskClose();
		
		leafAnimatorBehaviour.Travel();
		
		Engine.LockGameplayCamera();
		
		yield return null;
	}
}
