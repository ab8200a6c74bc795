/*
 * Animates a decorative ant. At start it offsets each leg's looping cycle so the legs step at
 * different moments. Update then replays a one-shot path animation at random intervals.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12AntBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12AntBehaviour : InteractiveObjectBehaviour 
{
	public GameObject[] leftLegs;
	public GameObject[] rightLegs;

	private static string legCycleAnimation = "ant-leg-cycle";

	private static string pathAnimation = "ant-path";

	private const float PATH_MAX_DELAY = 8f;
	private const float PATH_MIN_DELAY = 15f;
	private float pathNextTime;

	private bool behaveIsDone = true;

	void Start()
	{
		// The first walk waits a random delay between the two constants, 8 to 15 seconds.
		pathNextTime = Time.time + Random.Range(PATH_MIN_DELAY, PATH_MAX_DELAY);

		float time = 0f;
		foreach(GameObject leg in leftLegs)
		{
			// Each left leg plays forward and starts 0.2 s later in the loop than the one before,
			// so the starts run 0, 0.2, 0.4.
			leg.GetComponent<Animation>()[legCycleAnimation].wrapMode = WrapMode.Loop;
			leg.GetComponent<Animation>()[legCycleAnimation].time = time;
			time += 0.2f;
			leg.GetComponent<Animation>()[legCycleAnimation].speed = 1f;
		}

		// Right legs start at the clip's end and step back 0.2 s each while playing in reverse;
		// with a 1 s clip that gives 1.0, 0.8, 0.6. leftLegs needs at least one entry.
		time = leftLegs[0].GetComponent<Animation>()[legCycleAnimation].length;
		foreach(GameObject leg in rightLegs)
		{
			leg.GetComponent<Animation>()[legCycleAnimation].wrapMode = WrapMode.Loop;
			leg.GetComponent<Animation>()[legCycleAnimation].time = time;
			time -= 0.2f;
			leg.GetComponent<Animation>()[legCycleAnimation].speed = -1f;
		}
	}

	void Update () 
	{
		if (Time.time > pathNextTime)
		{
			GetComponent<Animation>()[pathAnimation].wrapMode = WrapMode.Once;
			AnimationManager.PlayAnimation(gameObject, pathAnimation);

			// The next walk is timed from the end of this one: clip length plus a fresh random
			// delay.
			pathNextTime = Time.time + GetComponent<Animation>()[pathAnimation].length + Random.Range(PATH_MIN_DELAY, PATH_MAX_DELAY);
		}
	}

	public override void Behave()
	{
		if (behaveIsDone)
		{
			behaveIsDone = false;

			StartCoroutine(SequentialBehave());
		}
	}

	private IEnumerator SequentialBehave()
	{
		behaveIsDone = true;

		yield return null;
	}
}
