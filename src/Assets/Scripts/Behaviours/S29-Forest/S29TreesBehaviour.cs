/*
 * Alternates between D29_TREES_1 and D29_TREES_2 on each tap.
 */
using Brisatec.U3D;
using UnityEngine;

[AddComponentMenu("Behaviours/S29-Forest/S29TreesBehaviour")]
public class S29TreesBehaviour : InteractiveObjectBehaviour {
	int dialogueIndex = 1;

	public override void Behave(){
		Engine.GetDialogBallon().Pop("D29_TREES_"+dialogueIndex.ToString());
		dialogueIndex++;
		if (dialogueIndex > 2){
			dialogueIndex = 1;
		}
	}
}
