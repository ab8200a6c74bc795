/*
 * Rings one bell of the valley puzzle when tapped. It acts only while the animator is in its Idle
 * state, so a bell cannot be rung again mid-swing. It then fires the Ring trigger, passes its
 * pitch number (1 to 4) to the shared puzzle and plays its sound.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S25-Mountain Valley/S25BellBehaviour")]
public class S25BellBehaviour : InteractiveObjectBehaviour 
{
	public enum PITCH
	{
		C = 1,
		D = 2,
		E = 3,
		F = 4,
	}

	[SerializeField]
	private S25BellsPuzzleBehaviour bellsPuzzleBehaviour = null;

	[SerializeField]
	private PITCH pitch;

	[SerializeField]
	private AudioSource bellAudioSource = null;

	private Animator animator = null;

	private int ringTriggerHash = 0;
	
	private int idleAnimationClipHash = 0;
	
	private void Start()
	{
		animator = GetComponent<Animator>();
		ringTriggerHash = Animator.StringToHash("Ring");
		idleAnimationClipHash = Animator.StringToHash("Base.Idle");
	}

	public override void Behave()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).fullPathHash == idleAnimationClipHash)
		{
			animator.SetTrigger(ringTriggerHash);
			bellsPuzzleBehaviour.Ring((int)pitch);
			bellAudioSource.Play();		
		}
	}	
}
