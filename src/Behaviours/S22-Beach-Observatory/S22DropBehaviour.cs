/*
 * Animates a water drop falling onto the bubble. The drop is shown and moved to the bubble over
 * 0.2 seconds. Then a drip sound and the bubble's splash play, the drop is hidden and put back at
 * its start, and the bubble is shown.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22DropBehaviour")]
public class S22DropBehaviour : MonoBehaviour 
{
	public S22BubbleBehaviour bubbleBehaviour;
	public AudioSource dripAudioSource;
	private TransformLerpAnimation tranformLerpAnimatopn;
	private MeshRenderer dropMeshRenderer;
	private Vector3 dropInitPosition;
	private Vector3 dropTargetPosition;
	private Transform dropTranform;
	
	void Start()
	{
		tranformLerpAnimatopn = gameObject.AddComponent <TransformLerpAnimation> ();
		dropMeshRenderer = GetComponent<MeshRenderer> ();
		dropTranform = transform;

		dropMeshRenderer.enabled = false;
		dropInitPosition = dropTranform.position;
		// The target is read once here, so moving the bubble later does not change where the drop
		// lands.
		dropTargetPosition = bubbleBehaviour.transform.position;
	}

	public IEnumerator Drop(float dropLength)
	{
		dropMeshRenderer.enabled = true;
		tranformLerpAnimatopn.Lerp (dropTargetPosition, .2f, dropTranform);
		yield return new WaitForSeconds (.2f);
		dripAudioSource.Play();
		bubbleBehaviour.splashPS.Play();
		dropMeshRenderer.enabled = false;

		dropTranform.position = dropInitPosition;

		bubbleBehaviour.ShowBubble ();
	}
}
