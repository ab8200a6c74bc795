/*
 * Shows narrator lines while GAME_INTRO is set. Each tap cancels the current message and shows
 * D11_SUPER_SLEEPING_n at the nth dialog box for 4 s. The index advances 0, 1, 2, 3 and then stays
 * at 3.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11IntroObjectsBehaviour" ) ]
public class S11IntroObjectsBehaviour : InteractiveObjectBehaviour
{
	[ SerializeField ]
	private Brisatec.UI.NarratorUI m_NarratorUI;
	[ SerializeField ]
	private Transform[] dialogBoxTransform;

	private int behaveIndex;

	public override void Behave()
	{
		if( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) )
		{
			// The string-based Stop matches the string-based Start, so an earlier message's 4 s
			// timer cannot hide the new one.
			StopCoroutine( "ShowMessage" );
			m_NarratorUI.Hide();

			StartCoroutine( "ShowMessage", behaveIndex );

			// The cap at 3 means dialogBoxTransform needs at least four entries.
			if( behaveIndex < 3 )
			{
				behaveIndex++;
			}
		}
	}

	public void HideNarratorUI()
	{
		StopCoroutine( "ShowMessage" );
		m_NarratorUI.Hide();
	}

	private IEnumerator ShowMessage( int index )
	{
		m_NarratorUI.Show( "D11_SUPER_SLEEPING_" + index, dialogBoxTransform[ index ] );

		yield return new WaitForSeconds( 4.0f );

		m_NarratorUI.Hide();
	}
}
