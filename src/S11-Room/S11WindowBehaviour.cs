/*
 * Plays a spider animation at the window on each tap outside the intro. Before each run it moves
 * the spider pivot to a random depth on one of two sides. The behaveIsDone flag blocks new taps
 * until the clip has finished.
 */
using UnityEngine;
using System.Collections;

/*=============================================================================
 * Class S11WindowBehaviour
 *==============================================================================*/
/// <summary>
/// This class handles S11Window object behaviour<br>
/// </summary>
[AddComponentMenu("Behaviours/S11-Room/S11WindowBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S11WindowBehaviour : InteractiveObjectBehaviour
{
    public Transform spiderPivot;
    public GameObject spiderSystem;
    public AnimationClip[] spiderAnimationClip;

    bool behaveIsDone = true;

    public override
    void Behave()
    {
        if (behaveIsDone)
        {
            if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO))
            {
                behaveIsDone = false;
                StartCoroutine(SequentialBehave());
            }
        }
    }

    IEnumerator SequentialBehave()
    {
        // The integer form of Random.Range excludes its upper bound, so this picks 0 or 1 with
        // equal chance.
        switch (Random.Range(0, 2))
        {
            case 0:
                // Case 0 places the spider between z = -3.4 and -1.6, and case 1 between z = 1 and
                // 2.5. Only the z value changes.
                spiderPivot.position = new Vector3(spiderPivot.position.x, spiderPivot.position.y, Random.Range(-3.4f, -1.6f));
            break;

            case 1:
                spiderPivot.position = new Vector3(spiderPivot.position.x, spiderPivot.position.y, Random.Range(1f, 2.5f));
            break;
        }

        // Only the first clip in the array is played, and the next tap is accepted after its
        // length.
        AnimationManager.PlayAnimation(spiderSystem, spiderAnimationClip[0].name);
        yield return new WaitForSeconds(spiderAnimationClip[0].length);
        
        behaveIsDone = true;
    }
}
