using UnityEngine;

/// <summary>
/// Mii's eyes: the idle (blinking) clip plays on its own; StopIdle holds them open or shut, OpenEyes opens them.
/// </summary>
public class CharacterEyesAnimation : MonoBehaviour
{
    [SerializeField]
    private AnimationClip openEyesAnimationClip;

    public void OpenEyes()
    {
        AnimationManager.PlayAnimation(gameObject, openEyesAnimationClip.name);
    }

    public void StopIdle(bool eyesOpened)
    {
        AnimationManager.StopAnimation(gameObject);

        if (eyesOpened)
        {
            AnimationManager.SetAnimationToEndFrame(gameObject, openEyesAnimationClip.name);
        }
        else
        {
            AnimationManager.SetAnimationToFirstFrame(gameObject, openEyesAnimationClip.name);
        }
    }
}
