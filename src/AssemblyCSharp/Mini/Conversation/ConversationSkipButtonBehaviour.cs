/*
 * Interactive object whose Behave forwards a skip request to the ConversationSystem, which must
 * first be given through SetConversationSystem.
 */
using UnityEngine;


public class ConversationSkipButtonBehaviour : InteractiveObjectBehaviour {

	//PRIVATE FIELDS
	private ConversationSystem conversationSystem;
	
	
	//METHODS
	
	public void SetConversationSystem (ConversationSystem conversationSystem) {
		this.conversationSystem = conversationSystem;
	}
	
	public override void Behave () {
		conversationSystem.SkipTrigger();
	}
}
