/*
 * Controls a yellow fish that jumps away and later reappears. The cave fish, tagged CAVE, only
 * adds a help task and shows a dialog when touched. Any other fish jumps; two seconds later Update
 * starts counting, and after five more seconds it runs Show. behaveIsDone starts false and becomes
 * true only when Show finishes, so a fish ignores touches until it has been shown.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22YellowFishBehaviour")]
public class S22YellowFishBehaviour : InteractiveObjectBehaviour 
{
	public Animator fishAnimator;
	public Animator pivotAnimator;
	public AudioSource fishAudioSource;

	private const float waitToShowDuration = 5f;

	private int jumpId;
	private int showId;
	private float timer;
	private float waitDuration;
	private bool waitToShow;
	private bool behaveIsDone;
	
	private void Start()
	{	
		// Caching the trigger hashes means later SetTrigger calls do not hash the strings each
		// time.
		jumpId = Animator.StringToHash("JumpTrigger");
		showId = Animator.StringToHash("ShowTrigger");
		waitToShow = false;
	}
	
	public override void Behave ()
	{
		if (behaveIsDone)
		{
			if(GetComponent<InteractiveObject>().ContainsTag("CAVE"))
			{
				Engine.GetTaskManager().AddTask(TASK.LEVEL3_HELP_CAVE_FISH);
				Engine.GetDialogBallon().Pop("D22_CAVE_FISH");
				
			}
			else
			{
				behaveIsDone = false;
				StartCoroutine (Jump ());
			}
		}
	}
	
	private IEnumerator Jump()
	{
		fishAudioSource.Play ();
		
		fishAnimator.SetTrigger (jumpId);
		pivotAnimator.SetTrigger (jumpId);
		
		yield return new WaitForSeconds (2f);
		waitDuration = waitToShowDuration;
		timer = 0f;
		waitToShow = true;
	}
	
	public void JumpAndStay()
	{
		fishAudioSource.Play();
		
		fishAnimator.SetTrigger (jumpId);
		pivotAnimator.SetTrigger (jumpId);
	}
	
	public IEnumerator Show()
	{
		pivotAnimator.SetTrigger (showId);
		
		yield return new WaitForSeconds (1f);
		behaveIsDone = true;
	}
	
	private void Update() 
	{
		if (waitToShow) 
		{
			timer += Time.deltaTime;
			
			if (timer > waitDuration)
			{
				waitToShow = false;
				StartCoroutine(Show());
			}
		}
	}
}
