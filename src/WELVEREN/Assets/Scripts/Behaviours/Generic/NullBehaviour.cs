/*
 * Triggering it does nothing. It requires an InteractiveObject on the same GameObject.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/Generic/Null Behaviour")]
[RequireComponent(typeof(InteractiveObject))]
	
public class NullBehaviour : InteractiveObjectBehaviour {

	public override void Behave() {
	}
}
