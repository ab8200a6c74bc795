/*
 * Starts the coroutine named by state on conversationResponse.
 */
using UnityEngine;

public class ConversationResponseBehaviour : InteractiveObjectBehaviour {

	public MonoBehaviour conversationResponse;

	public void Response(string state) {
		conversationResponse.StartCoroutine(state);
	}
}
