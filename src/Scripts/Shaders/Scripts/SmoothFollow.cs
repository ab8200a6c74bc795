/*
 * Each frame, moves this object onto a target, either snapping to it or easing toward it by Lerp.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	[SerializeField]
	private Transform target;
	[SerializeField]
	private bool smooth = true;
	[SerializeField]
	private float damping = 5.0f;


	public bool Smooth{
		get{
			return smooth;
		}
		set{
			smooth = value;
		}
	}

	public float Damping{
		get{
			return damping;
		}
		set{
			damping = value;
		}
	}

	void Update () {
		if(smooth) {
			// With damping 5 at 60 fps, each frame closes about 8% of the remaining gap.
			transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * damping);
		}else{
			transform.position = target.position;
		}
	}
}
