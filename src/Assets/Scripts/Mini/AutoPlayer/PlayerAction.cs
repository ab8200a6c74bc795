/*
 * Holds one parsed action: its type plus whichever value field that type fills.
 */
using UnityEngine;

namespace AldeMex {
	[System.Serializable]
	public class PlayerAction {

		public PLAYER_ACTION_TYPE action;
		public string stringValue;
		public float floatValue;
		public LEVEL levelValue;
		public Vector3 vectorValue;

		public PlayerAction () {
			
		}
	}
}
