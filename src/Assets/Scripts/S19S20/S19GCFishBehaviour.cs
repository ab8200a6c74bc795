/*
 * Jump starts the body jump and the mouth clip together, and returns only the jump clip's length.
 */
#region Using Directives

using UnityEngine;
using Brisatec;

#endregion

public class S19GCFishBehaviour : MonoBehaviour
{
    #region Public Variables
    public GameObject mouth;
    public AnimationClip jumpAnimationClip;
    public AnimationClip mouthAnimationClip;
    #endregion

    #region Public Functions
    public float Jump()
    {
        AnimationManager.PlayAnimation(gameObject, jumpAnimationClip.name);
        AnimationManager.PlayAnimation(mouth, mouthAnimationClip.name);

        return jumpAnimationClip.length;
    }
    #endregion
}
