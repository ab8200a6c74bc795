/*
 * Sets S11_TAP_ON_BED when the bed is tapped, but only while the GAME_INTRO flag is unset.
 */
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11BedBehaviour" ) ]
[ RequireComponent( typeof( InteractiveObject ) ) ]
public class S11BedBehaviour : InteractiveObjectBehaviour
{
	public override void Behave()
	{
		if( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) )
		{
			Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S11_TAP_ON_BED );
		}
	}
}
