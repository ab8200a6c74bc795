/*
 * Counts bell rings and calls the mountain creature once the count passes a random target. Each
 * S25BellBehaviour passes its pitch to Ring, and only a change of pitch adds to the count.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Behaviours/S25-Mountain Valley/S25BellsPuzzleBehaviour")]
public class S25BellsPuzzleBehaviour : MonoBehaviour 
{
	public float intervalRecognitionDuration = 0f;
	public S25DoorBehaviour doorBehaviour = null;
	
	/// <summary>
	/// Static, so the target carries across instances; Start re-rolls until the new target differs
	/// from the previous one. Random.Range(1, 5) on ints gives 1 to 4.
	/// </summary>
	private static int maxNumberOfRings = 0;
	private static int prevMaxNumberOfRings = 0;

	private int numberOfRings = 0;
	private int previousPitch = 0;
	private bool behaveIsDone = true;
	
	private void Start()
	{
		while (maxNumberOfRings == prevMaxNumberOfRings)
            maxNumberOfRings = Random.Range(1, 5);

        prevMaxNumberOfRings = maxNumberOfRings;

        numberOfRings = 0;
        previousPitch = 0;

        Debug.Log(maxNumberOfRings);
    }

    public void Ring(int pitch)
    {
        if (behaveIsDone)
        {
            if (previousPitch != pitch)
            {
                numberOfRings++;
                previousPitch = pitch;
            }

            // Example: with target 2, rings C, C, D, E give counts 1, 1, 2, 3, and the fourth ring
            // starts the call.
            if (numberOfRings > maxNumberOfRings)
            {
                behaveIsDone = false;
                StartCoroutine(CallMountainCreature());
            }
        }
    }

    private IEnumerator CallMountainCreature()
    {
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.BELLS_PUZZLE);

        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S25_CREATURE_APPEARED))
        {
            doorBehaviour.ShowCreature();
        }

        yield return new WaitForSeconds(1f);
        behaveIsDone = true;
    }
}
