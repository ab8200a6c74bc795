/*
 * Sets or clears a game-state flag named by a string, optionally saving afterwards.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/Generic/Set Game State Behaviour")]
public class SetGameStateBehaviour : InteractiveObjectBehaviour
{
    public enum BEHAVIOUR_TYPE {
        UNSET,
        SET,
    }
    public string state;
    public bool saveGame;
    FLAG_STATE_ID stateId;
    public BEHAVIOUR_TYPE behaviourType = BEHAVIOUR_TYPE.SET;

    public override void Behave()
    {
        try
        {
            // Parsing here is case-sensitive. A null, empty or unmatched name throws, and the
            // method then returns without changing state or saving. A numeric string is accepted
            // as the flag's underlying value.
            stateId = (FLAG_STATE_ID)System.Enum.Parse(typeof(FLAG_STATE_ID), state);
        }
        catch
        {
            return;
        }

        switch (behaviourType)
        {
            case SetGameStateBehaviour.BEHAVIOUR_TYPE.SET:
                Engine.GetGameObjectsState().SetState(stateId);
                break;
            case SetGameStateBehaviour.BEHAVIOUR_TYPE.UNSET:
                Engine.GetGameObjectsState().UnsetState(stateId);
                break;
        }

        if (saveGame)
        {
            IOManager.SaveGame();
        }
    }
}
