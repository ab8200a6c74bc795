/*
 * Fall parents the character to this object, plays the fall clip, and returns its length. After
 * that length it reparents the character to the disappear pivot. Stopping and restarting the
 * coroutine by name lets repeated calls restart the timer, since StopCoroutine with a string only
 * stops coroutines started by name.
 */
#region Using Directives

using UnityEngine;
using System.Collections;
using Brisatec;

#endregion

public class S19CharacterFallBehaviour : MonoBehaviour
{
    #region Public Variables
    public AnimationClip fallAnimationClip;
    public Transform characterDisapeasParentingPivot;
    #endregion

    #region Public Functions
    public float Fall()
    {
        StopCoroutine("CharacterDisapear");

        Engine.GetCharacterMotor().ParentingEnable(transform);

        AnimationManager.PlayAnimation(gameObject, fallAnimationClip.name);
        StartCoroutine("CharacterDisapear");

        return fallAnimationClip.length;
    }
    #endregion

    #region Private Functions
    private IEnumerator CharacterDisapear()
    {
        yield return new WaitForSeconds(fallAnimationClip.length);
        Engine.GetCharacterMotor().ParentingEnable(characterDisapeasParentingPivot);
    }
    #endregion
}
