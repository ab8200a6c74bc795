/*
 * Pops the books dialogue and plays a sound at a random pitch when tapped outside the intro.
 * Further taps are ignored until the clip's length has elapsed.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11BooksBehaviour" ) ]
[ RequireComponent( typeof( InteractiveObject ) ) ]
public class S11BooksBehaviour : InteractiveObjectBehaviour
{
	public AudioSource audioSource;

	private string dialogueID;
	private bool behaveIsDone = true;

	public override void Behave()
	{
		if( behaveIsDone && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) )
		{
			dialogueID = "D11_BOOKS";
			behaveIsDone = false;
			StartCoroutine( SequentialBehave() );
		}
	}

	private IEnumerator SequentialBehave()
	{
		Engine.GetDialogBallon().Pop( dialogueID );

		// The wait below uses the clip's nominal length, so with a raised pitch it lasts a little
		// longer than the sound does.
		audioSource.pitch = Random.Range( 1.0f, 1.2f );
		audioSource.Play();

		yield return new WaitForSeconds( audioSource.clip.length );

		behaveIsDone = true;
	}
}
