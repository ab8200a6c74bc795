/*
 * Plays this trap's opening clip and returns the clip's length so callers can wait on it.
 */
#region Using Directives

using UnityEngine;
using Brisatec;

#endregion

public class S19BridgeTrapBehaviour : MonoBehaviour
{
    #region Public Variables
    public AnimationClip openTrapAnimationClip;
    #endregion

    #region Public Functions 
    public float OpenTrap()
    {
        AnimationManager.PlayAnimation(gameObject, openTrapAnimationClip.name);

        return openTrapAnimationClip.length;
    }
    #endregion   
}
