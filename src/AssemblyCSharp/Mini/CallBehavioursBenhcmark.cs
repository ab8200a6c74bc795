/*
 * Each frame, while touch input is enabled and isCalling is set, calls Behave on either one
 * randomly picked object from the array or on every object in order.
 */
using UnityEngine;


public class CallBehavioursBenhcmark : MonoBehaviour {

	//PUBLIC FIELDS
	public InteractiveObject[] interactiveObjectArray;
	public bool randomOrder;
	public bool isCalling;

	//METHODS
	private void Start () {

	}

	void Update () {
		if (Engine.IsTouchEnabled() && isCalling) {
			if (randomOrder) {
				interactiveObjectArray[Random.Range(0, interactiveObjectArray.Length)].Behave();
			} else {
				foreach (InteractiveObject interactiveObject in interactiveObjectArray) {
					interactiveObject.Behave();
				}
			}
		}
	}
}
