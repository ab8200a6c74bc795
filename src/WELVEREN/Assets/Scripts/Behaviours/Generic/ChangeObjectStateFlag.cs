/*
 * When triggered, sets the configured game-state flag and saves the game straight away, so the
 * change persists.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/Generic/ChangeObjectStateFlag")]
public class ChangeObjectStateFlag : InteractiveObjectBehaviour {

    public FLAG_STATE_ID objectStateFlagId;
    public bool flagValue = true;
	
    public override void Behave() {
        
        Engine.GetGameObjectsState().SetState(objectStateFlagId);
        IOManager.SaveGame();
	}
}
