/*
 * Places and animates the village hamster through its stages: hidden before the market intro,
 * waiting by the pot, eating cheese in the pot, taken into the inventory, and set in the cable car
 * wheel. Start restores the stage from saved flags, and IntroMarket, GoToCheese, TakeHamster and
 * ShowHamsterInWheel move it on. Idle, Eat and Run set Animator parameters and stop or start the
 * looping hamster sound.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S21-Village/S21HamsterBehaviour")]
public class S21HamsterBehaviour : InteractiveObjectBehaviour
{
	public SkinnedMeshRenderer 	hamsterMeshRenderer;
	public MeshRenderer 		eyesMeshRenderer;
	public MeshRenderer 		cheeseMeshRenderer;
	public Collider				potHoleCollider;
	public Animator				animator;
	public AnimationClip		marketIntroAnimationClip;
	public AnimationClip		eatAnimationClip;
	public Transform			marketIntroLocation;
	public Transform			marketPotLocation;
	public Transform			wheelLocation;
	public Transform			cheeseLocation;
	public Transform			solmDialoguePivot;
	public CinematicCameraController cccHamsterMarketIntro;
	public S21MountainBreakBehaviour breakMountainBehaviour;
	

	public WELVEREX_AudioLayer		hamsterAudioLayer;
	public AudioClip			getHamsterAudioClip;

	private int idleBool;
	private int eatTrigger;
	private int runTrigger;

	#region Unity Callbacks

	void Start()
	{
		// Hashes are cached first because Idle() below and later animator calls use them.
		idleBool = Animator.StringToHash("IdleBool");
		eatTrigger = Animator.StringToHash("EatTrigger");
		runTrigger = Animator.StringToHash("RunTrigger");
		Idle();

	    // Flags are checked latest stage first: wheel over taken, taken over cheese given. Before
	    // the intro the hamster waits hidden at the intro start point until IntroMarket shows it.
	    if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_IN_WHEEL))
	    {
	        transform.position = wheelLocation.position;
	        transform.rotation = wheelLocation.rotation;
	    }
        else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_TAKEN))
	    {
	        HideHamster();
	    }
        else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_GIVEN_TO_HAMSTER))
        {
            transform.position = cheeseLocation.position;
            transform.rotation = cheeseLocation.rotation;
            Eat();
        }
	    else
	    {
            if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_INTRO_DONE))
            {
                transform.position = marketPotLocation.position;
                transform.rotation = marketPotLocation.rotation;
            }
            else
            {
                HideHamster();
                transform.position = marketIntroLocation.position;
                transform.rotation = marketIntroLocation.rotation;
            }
	    }
	}

	#endregion

	#region Utils
	/// <summary>
	/// Body, eyes and collider are toggled together, so a hidden hamster cannot be clicked.
	/// </summary>
	private void ShowHamster()
	{
		hamsterMeshRenderer.enabled = true;
		eyesMeshRenderer.enabled = true;
		GetComponent<Collider>().enabled = true;
	}

	private void HideHamster()
	{
		hamsterMeshRenderer.enabled = false;
		eyesMeshRenderer.enabled = false;
		GetComponent<Collider>().enabled = false;
	}
	

	#endregion

	#region InteractiveObject Behaviour

	public override void Behave()
	{
		// The hamster can be taken from the wheel or after eating; in other stages clicking does
		// nothing.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_IN_WHEEL))
		{
			Engine.GetDialogBallon().Pop("D21_HAMSTER_WHEEL");
			StartCoroutine(TakeHamster());
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_GIVEN_TO_HAMSTER))
		{
			StartCoroutine(TakeHamster());		
		}
	}

	private IEnumerator TakeHamster()
	{
		HideHamster();
		cheeseMeshRenderer.enabled = false;
		WELVEREX_SoundFxManager.PlaySoundFx(getHamsterAudioClip, 0.8f);
		// AddItem returns a wait time, and the flags are set after it.
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.HAMSTER));
		// TRAPPED stays set once the hamster is taken, so the cable car then reports the hamster
		// missing from the wheel instead of no cheese, and the pot hole stops showing the cheese
		// on load.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_HAMSTER_TRAPPED);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_HAMSTER_TAKEN);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_HAMSTER_IN_WHEEL);
		IOManager.SaveGame();
	}
	#endregion
	#region Public methods

	public void ShowHamsterInWheel()
	{
		transform.position = wheelLocation.position;
		transform.rotation = wheelLocation.rotation;
		Idle();
		ShowHamster();
	}

	public IEnumerator GoToCheese()
	{
		Run();
		// The eat clip plays through AnimationManager while the Animator runs; Eat() is triggered
		// only after the clip's length has elapsed.
		AnimationManager.PlayAnimation(gameObject, eatAnimationClip.name);
		yield return new WaitForSeconds(eatAnimationClip.length);
		Eat();
	}

	public IEnumerator IntroMarket()
	{
		ShowHamster();
		Engine.SetTouchEnabled(false);
		Engine.GetCameraManager().CinematicMaskOpen();
		Run();
		AnimationManager.PlayAnimation(gameObject, marketIntroAnimationClip.name);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccHamsterMarketIntro, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION);

		yield return new WaitForSeconds(marketIntroAnimationClip.length);

		transform.position = marketPotLocation.position;
		transform.rotation = marketPotLocation.rotation;
		AnimationManager.StopAnimation(gameObject);
		Idle();

		// potHoleCollider is switched on here for this session; S21HamsterPotHoleBehaviour.Start
		// sets its own collider from S21_HAMSTER_INTRO_DONE on load.
		potHoleCollider.enabled = true;

		// Each Pop returns its display time, so the two lines play in turn before the flags are
		// saved.
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_SOLM_HAMSTER_1", solmDialoguePivot));
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_SOLM_HAMSTER_2", solmDialoguePivot));
        Engine.GetDialogBallon().Hide();

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CONVERSATION_HAMSTER_BOX_ENABLED);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_HAMSTER_INTRO_DONE);
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	public void BrakeMountain()
	{
		breakMountainBehaviour.BrakeMountain();
	}
	#endregion

	#region Utils
	private void Idle()
	{
		animator.SetBool(idleBool, true);
		hamsterAudioLayer.Stop();
	}

	private void Eat()
	{
		animator.SetBool(idleBool, false);
		animator.SetTrigger(eatTrigger);
		hamsterAudioLayer.Stop();
	}
	
	public void Run()
	{
		animator.SetBool(idleBool, false);
		animator.SetTrigger(runTrigger);
		hamsterAudioLayer.Play(1.0f, 0.0f, true, 0.0f).FadeIn();
	}
	#endregion
}
