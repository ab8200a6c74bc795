/*
 * Sways the spine_2 transform along its local Z axis around the Z it had at Start, using a fast
 * ping-pong scaled by a slow ping-pong envelope.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {

	[SerializeField]
	private Transform spine_2 = null;
	private float spine_2TransportZ;
	private float spine_2LocalPositionZ;

	//Oscillation effect values
	public float oscillationSpeed = 0.1f;
	public float baseOscillationSpeed = 0.01f;
	public float oscillationAmplitude = 0.1f;

	void Start () {
		spine_2LocalPositionZ = spine_2.localPosition.z;
	}

	void Update () {
		//Zigzag ping-pong left - right animation
		spine_2TransportZ = Mathf.PingPong(Time.time * oscillationSpeed, oscillationAmplitude);
		
		spine_2TransportZ *= Mathf.PingPong(Time.time * baseOscillationSpeed, 1f);
		
		
		// Subtracting half the amplitude centres the sway: with amplitude 0.1 the offset is 0 to
		// 0.1, so Z stays between start-0.05 and start+0.05.
		spine_2.transform.localPosition = 
			new Vector3(spine_2.transform.localPosition.x, 
			            spine_2.transform.localPosition.y, 
			            spine_2LocalPositionZ - oscillationAmplitude / 2f + spine_2TransportZ);
	}
}
