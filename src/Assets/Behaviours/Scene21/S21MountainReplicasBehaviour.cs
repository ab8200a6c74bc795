using UnityEngine;
using Brisatec;

/**
 * Es el comportamiento de las replicas de la montaña
 */
public class S21MountainReplicasBehaviour : InteractiveObjectBehaviour {

	public S21CreatureBehaviour solmBehaviour;
	
	public override void Behave() {
		solmBehaviour.DontTouchReplicas();
	}
}
