/*
 * Makes two bones pulse by scaling each one between its original size and oscLength times that
 * size. The second bone runs ahead in time by phase.
 */
using UnityEngine;

public class S23HeartBehaviour : MonoBehaviour 
{
	public Transform bone_1;
	public Transform bone_2;
	
	private float timer;
	private Vector3 originalBone_1Size;
	private Vector3 originalBone_2Size;
	
	private float currentBone_1Size;
	private float currentBone_2Size;
	
	public float speed = 1.0f;
	public float oscLength = 1.5f;
	public float phase = 0.1f;
	
	void Start()
	{ 	
		originalBone_1Size = bone_1.localScale;
		originalBone_2Size = bone_2.localScale;
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		
		// PingPong of timer*speed runs 0→1→0 every 2/speed seconds. With oscLength 1.5, the scale
		// swings between 1x and 1.5x.
		currentBone_1Size = Mathf.Lerp(1f, oscLength, Mathf.PingPong(timer*speed, 1f));
		currentBone_2Size = Mathf.Lerp(1f, oscLength, Mathf.PingPong((timer + phase)*speed, 1f));
		
		bone_1.localScale = originalBone_1Size * currentBone_1Size;
		bone_2.localScale = originalBone_2Size * currentBone_2Size;
	}
}
