/*
 * Pops the magnet's examine line, using a separate line in the intro level.
 */
using UnityEngine;

public class S17MagnetExamineBehaviour : InteractiveObjectBehaviour
{

	public override void Behave()
	{
		if ( LevelManager.CurrentLevel == LEVEL.INTRO )
		{
			Engine.GetDialogBallon().Pop( "D17_MAGNET_INTRO_LEVEL" );
		}
		else
		{
			Engine.GetDialogBallon().Pop( "D17_MAGNET" );
		}
	}
}
