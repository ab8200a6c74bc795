/*
 * Touching the stalagmite drops water onto the bubble, but only while the bubble is not enabled
 * and the bubble puzzle is unfinished. isEnabled blocks new drops until the current drop has
 * finished.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22StalagmiteBehaviour")]
public class S22StalagmiteBehaviour : InteractiveObjectBehaviour 
{
	public S22DropBehaviour dropBehaviour;
	public S22BubbleBehaviour bubbleBehaviour;

	private bool isEnabled = true;

	public override void Behave ()
	{
		if (isEnabled)
		{
			StartCoroutine (Drop ());
		}
	}

	private IEnumerator Drop()
	{
		if (!bubbleBehaviour.isEnabled && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE)) 
		{
			isEnabled = false;
			yield return StartCoroutine (dropBehaviour.Drop (.2f));
			isEnabled = true;
		}
	}
}
