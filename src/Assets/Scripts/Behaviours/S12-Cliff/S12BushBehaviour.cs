using System.Collections;
using UnityEngine;

/// <summary>
/// Behaviour of Bush in Scene 12 (Cliff).
/// Bush can sleep, or wake up, drink coffe or eat corns.
/// </summary>
[RequireComponent(typeof(InteractiveObject))]
[AddComponentMenu("Behaviours/S12-Cliff/S12BushBehaviour")]
public class S12BushBehaviour : InteractiveObjectBehaviour
{
    #region Public Field    
    /// <summary>
    /// The bush.
    /// </summary>
    public GameObject bush;

    /// <summary>
    /// The bush dialogue ballon pivot.
    /// </summary>
    public Transform bushDialogueBallonPivot;

    /// <summary>
    /// The house location of Bush.
    /// </summary>
    public Transform houseLocaiton;

    /// <summary>
    /// The tree location of Bush.
    /// </summary>
    public Transform treeLocaiton;

    /// <summary>
    /// The bush Character Motor.
    /// </summary>
    public CharacterMotor bushCharacterMotor;

    /// <summary>
    /// The path of the character motor to wake up Bush.
    /// </summary>
    public CharacterMotionController pathAwake;

    /// <summary>
    /// The path of the character motor to move Bush to the tree.
    /// </summary>
    public CharacterMotionController pathTree;

    /// <summary>
    /// The cinematic camera controller that focus the awakening of Bush.
    /// </summary>    
    public CinematicCameraController cccAwake;

    /// <summary>
    /// The cinematic camera controller that focus the flying airballoon of bush.
    /// </summary>
    public CinematicCameraController cccAirballoon;

    /// <summary>
    /// The cinematic camera controller that eat corns with Bush.
    /// </summary>
    public CinematicCameraController cccEatCorns;

    /// <summary>
    /// The airballon behaviour.
    /// </summary>
    public S12AirballonBehaviour airballoonBehaviour;

    /// <summary>
    /// The cliff init.
    /// </summary>
    public CliffInit cliffInit;

    /// <summary>
    /// The eyes of bush.
    /// </summary>
    public GameObject bushEyes;

    /// <summary>
    /// The sleep particle FX.
    /// </summary>
    public SleepParticleFX sleepParicleFX;

    /// <summary>
    /// The sleep animation of bush.
    /// </summary>
    public AnimationClip sleepAnimation;

    /// <summary>
    /// The eyes animation of bush.
    /// </summary>
    public AnimationClip eyesAnimation;

    public CoffeeCupSpillAnimation coffeeCupSpillAnimation;
	#endregion 

	#region Const Field
    /// <summary>
    /// The airballon system path.
    /// </summary>
    private const string AIRBALLON_SYSTEM_PATH = "GameObjects/LEVEL_2/airballoon_system";

    /// <summary>
    /// The name of Airballoon Handler.
    /// </summary>
    private const string AIRBALLOON_HANDLER_NAME = "Airballoon Handler";
	#endregion 

	#region Flute Field
	/// <summary>
	/// The birdy character motor.
	/// </summary>
	public BirdyMotor birdyCharacterMotor;

	#region Flute Cinematic
	public CinematicCameraController cccBushPlayTune;

	/// <summary>
	/// The music stand of bush.
	/// </summary>
	public GameObject musicStand;

	/// <summary>
	/// The music stand up animation clip.
	/// </summary>
	public AnimationClip musicStandUpAnimationClip;

	/// <summary>
	/// The music stand parent point.
	/// </summary>
	public Transform musicStandParentPoint;


	/// <summary>
	/// The flute play location.
	/// </summary>
	public Transform flutePlayLocation;

	/// <summary>
	/// The flute play location animation clip.
	/// </summary>
	public AnimationClip flutePlayLocationAnimationClip;

	/// <summary>
	/// The flute tree location.
	/// </summary>
	public Transform fluteTreeLocation;


	/// <summary>
	/// The flute of bush.
	/// </summary>
	public Transform flute;


	/// <summary>
	/// The bush audio source.
	/// </summary>
	public AudioSource bushAudioSource;

	/// <summary>
	/// The flute audio clip.
	/// </summary>
	public AudioClip[] fluteAudioClip;

	/// <summary>
	/// The music stand audio clip.
	/// </summary>
	public AudioClip musicStandAudioClip;

	/// <summary>
	/// The tree audio clip.
	/// </summary>
	public AudioClip treeAudioClip;

	#endregion

	/// <summary>
	/// The player conversation location.
	/// </summary>
	public Transform playerConversationLocation;

	/// <summary>
	/// The player default location.
	/// </summary>
	public Transform playerDefaultLocation;

	#endregion

	#region Private Field
	/// <summary>
	/// The name of this COFFEE_CUP_SPILL_SYSTEM.
	/// </summary>
	private const string COFFEE_CUP_SPILL_SYSTEM = "coffee-cup-spill-cliff(Clone)";

	/// <summary>
	/// Indicates whether bush behave is done.
	/// </summary>
	private bool behaveIsDone = true;

	/// <summary>
	/// The prev index of the lazy dialog.
	/// </summary>
	private int prevLazyDialogIndex = 1;

	/// <summary>
	/// The index of the lazy dialog.
	/// </summary>
	private int lazyDialogIndex = 1;
	#endregion

	#region MonoBehaviour
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Bush sleeps at the house in the intro, in level 1, and in level 2 until woken. In every
		// other case he starts awake at the tree.
		if (LevelManager.CurrentLevel == LEVEL.INTRO 
		    || LevelManager.CurrentLevel == LEVEL.LEVEL_1 
		    || (LevelManager.CurrentLevel == LEVEL.LEVEL_2 && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_AWAKEN)))
		{
			bushCharacterMotor.IdleDisable();
			bushCharacterMotor.transform.position = houseLocaiton.transform.position;
			bushCharacterMotor.transform.rotation = houseLocaiton.transform.rotation;
			// Zero scale hides the eyes while Bush sleeps; the eyes animation brings them back.
			bushEyes.transform.localScale = Vector3.zero;
            sleepParicleFX.EnableFX();
		}
		else
		{
			bushCharacterMotor.transform.position = treeLocaiton.transform.position;
            bushCharacterMotor.transform.rotation = treeLocaiton.transform.rotation;
			bushCharacterMotor.IdleEnable();
		}

		// Not taken: the flute shows at its scene spot. Taken and given: it shows at the tree.
		// Taken but not given: it is in the inventory and hidden here.
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_FLUTE_TAKEN))
		{
			flute.GetComponent<MeshRenderer>().enabled = true;
		}
		else
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_FLUTE_GIVEN_TO_BUSH))
			{
				flute.position = fluteTreeLocation.position;
				flute.rotation = fluteTreeLocation.rotation;
				flute.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				flute.GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Pops the dialogue.
	/// </summary>
	/// <returns>The dialogue.</returns>
	/// <param name="dialogueId">Dialogue identifier.</param>
	/// <param name="cameraFocusOnCharacter">If set to <c>true</c> camera focus on character.</param>
	public float PopDialogue(string dialogueId, bool cameraFocusOnCharacter = true)
	{
		return Engine.GetDialogBallon().Pop(dialogueId, bushDialogueBallonPivot, cameraFocusOnCharacter);
	}

	/// <summary>
	/// Wake up this instance.
	/// </summary>
	/// <returns>The up.</returns>
	public IEnumerator WakeUp()
	{	

		bushAudioSource.clip = treeAudioClip;
		bushAudioSource.Play();

		AnimationManager.PlayAnimation(bush, sleepAnimation.name);

		AnimationManager.PlayAnimation(bushEyes, eyesAnimation.name);

        sleepParicleFX.DisableFX();

		// Waits for the longer of the two clips so idle does not start before both have finished.
		yield return new WaitForSeconds(Mathf.Max(eyesAnimation.length, sleepAnimation.length));

		bushCharacterMotor.IdleEnable();
	}

	public float GoToSleep()
	{
		bushCharacterMotor.IdleDisable();

		bushAudioSource.clip = treeAudioClip;
		bushAudioSource.Play();

		AnimationManager.PlayAnimation(bushEyes, eyesAnimation.name, true);
        sleepParicleFX.EnableFX();
		AnimationManager.PlayAnimation(bush, sleepAnimation.name);
		// Returns the longer clip length so the caller can wait for Bush to fall asleep.
		return Mathf.Max(eyesAnimation.length, sleepAnimation.length);
	}

    /// <summary>
    /// Behave this instance.
    /// </summary>
    public override void Behave()
	{
		// Taps are ignored while a coroutine started here or by an item is running; each of those
		// paths must set behaveIsDone back to true.
		if (behaveIsDone)
		{
			// Level 1
            if (LevelManager.CurrentLevel == LEVEL.LEVEL_1)
            {
                behaveIsDone = false;        
                StartCoroutine(SleepingBush());
            }

			// Level 2
			else if (LevelManager.CurrentLevel == LEVEL.LEVEL_2)
			{
				// Level 2 checks run in story order: awake, fed, then the Birdy conversation. Each
				// unmet step shows its own response and stops.
				if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_AWAKEN))
				{
	                behaveIsDone = false;        
	                StartCoroutine(SleepingBush());
					return;
				}

				if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_ATE))
				{
					// Integer Random.Range(1, 4) picks one of three starving lines, 1 to 3; unlike
					// Lazy, repeats are allowed.
					Engine.GetDialogBallon().Pop("D12_BUSH_STARVING_" + Random.Range(1, 4), bushDialogueBallonPivot);
					return;
				}

				if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY))
				{
					// If we haven't exmained Birdy, Bush is lazy
					if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_EXAMINE_BIRDY))
					{
                        Lazy();
						return;
					}
					// Birdy has been examined: the hint depends on whether Bush already has the
					// flute.
					if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_FLUTE_GIVEN_TO_BUSH))
					{
						Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_NO_SCORE", bushDialogueBallonPivot);
						return;
					}
					Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_NO_FLUTE", bushDialogueBallonPivot);
					return;
				}

                Lazy();
			}

			// Other levels: Bush is lazy
			else 
			{
				Lazy();
			}
		}
	}

    /// <summary>
    /// Lazy this instance.
    /// </summary>
    private void Lazy()
    {
        // Both indices start at 1, so the first call always rolls again and picks 2 or 3. After
        // that the loop rerolls until the line differs from the previous one, so the same lazy
        // line never plays twice in a row.
        while (lazyDialogIndex == prevLazyDialogIndex)
        {
            // Integer Random.Range excludes the maximum, so this yields 1, 2 or 3.
            lazyDialogIndex = UnityEngine.Random.Range(1, 4);
        }
        prevLazyDialogIndex = lazyDialogIndex;
        Engine.GetDialogBallon().Pop("D12_BUSH_LAZY_" + lazyDialogIndex, bushDialogueBallonPivot);
    }

	/// <summary>
	/// Sleeping the bush.
	/// </summary>
	/// <returns>yield.</returns>
	private IEnumerator SleepingBush()
	{
		bushAudioSource.clip = treeAudioClip;
		bushAudioSource.Play();
		// Play sleeping animation.
		AnimationManager.PlayAnimation(bush, sleepAnimation.name);
        // The sleep particles are off while Bush stirs and come back once the intro or the clip
        // ends.
        sleepParicleFX.DisableFX();
 

        // The intro exchange plays once, in level 1 only. Its flag is saved so later taps just
        // replay the sleep animation.
        if (LevelManager.CurrentLevel == LEVEL.LEVEL_1 
			&& !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_INTRO_DONE))
		{
			Engine.SetTouchEnabled(false);
			Engine.GetCameraManager().CinematicMaskOpen();
			yield return new WaitForSeconds(1f);

			Engine.GetDialogBallon().Pop("D12_BUSH_SLEEP_RESPONSE_1");
			yield return new WaitForSeconds(3f);

			Engine.GetDialogBallon().Pop("D12_BUSH_SLEEP_RESPONSE_2", false);

			yield return new WaitForSeconds(5f);

			Engine.GetDialogBallon().Hide();

            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_BUSH_INTRO_DONE);
            IOManager.SaveGame();

			Engine.SetTouchEnabled(true);
            Engine.GetCameraManager().CinematicMaskClose();

		}

		// wait for the animation to completing.
		else
		{
			// Wait for Bush to sleep.
			yield return new WaitForSeconds(bush.GetComponent<Animation>()[sleepAnimation.name].length);
		}
        sleepParicleFX.EnableFX();
		behaveIsDone = true;
        yield return null;
	}

	/// <summary>
	/// Carries out the behaviour under effect of selected inventory item.
	/// </summary>
	/// <param name="selectedItem">Selected item.</param>
	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		if (behaveIsDone)
		{
			Engine.SetTouchEnabled(false);
			// Cleared before the switch; CUP_EMPTY restores it at once, and every other case hands
			// the reset to its coroutine.
			behaveIsDone = false;
			switch (selectedItem)
			{
			case INVENTORY_ITEM.CUP_EMPTY:
				Engine.SetTouchEnabled(true);
				behaveIsDone = true;
				break;
			case INVENTORY_ITEM.CUP_COFFEE:
				StartCoroutine(DrinkCoffeeCinematic());
				break;
			case INVENTORY_ITEM.CORNS:
				StartCoroutine(EatCorns());
				break;
			case INVENTORY_ITEM.FLUTE:
				StartCoroutine(GiveFlute());
				break;
			case INVENTORY_ITEM.SCORE_TRUST:
			case INVENTORY_ITEM.SCORE_SADNESS:
			case INVENTORY_ITEM.SCORE_PLAYTIME:
				StartCoroutine(PlayTune(selectedItem));
				break;
			}	
		}
	}

	/// <summary>
	/// Play the tune.
	/// </summary>
	/// <returns>The tune.</returns>
	/// <param name="scoreItem">Score item.</param>
	private IEnumerator PlayTune(INVENTORY_ITEM scoreItem)
	{
		// Scores only work once Bush holds the flute; the Birdy conversation being done turns them
		// away too.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_FLUTE_GIVEN_TO_BUSH))
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY_DONE))
			{
				yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
				Engine.GetDialogBallon().Pop("D12_BUSH_NOT_IN_A_MOOD", bushDialogueBallonPivot);
				Engine.SetTouchEnabled(true);
			}
			else
			{
				// Start cinematic with Bush.
				
				// Reset selected item.
				Engine.GetInventory().ResetSelectedItem();

				// Stop music
				WELVEREX_MusicManager.StopAllMusic(2f);

				// Fade out to black.
				Engine.GetCameraManager().CinematicMaskOpen();
				float duration = 0;

				switch (scoreItem)
				{
				case INVENTORY_ITEM.SCORE_PLAYTIME:
					duration = 15;
					break;
				case INVENTORY_ITEM.SCORE_SADNESS:
					duration = 22;
					break;
				case INVENTORY_ITEM.SCORE_TRUST:
					duration = 20;
					break;
				}

				Engine.GetCameraManager().StartCinematicCameraAnimation(cccBushPlayTune);
				// The second camera location is held for the tune's length, so cccBushPlayTune
				// needs at least two locations.
				cccBushPlayTune.cameraLocations[1].duration = duration;
				bushCharacterMotor.ParentingEnable(musicStandParentPoint);

				// Play animation
				bushAudioSource.clip = musicStandAudioClip;
				bushAudioSource.Play();
				AnimationManager.PlayAnimation(musicStand, musicStandUpAnimationClip.name);
				// Waits one second past the stand-raising clip before the flute moves to the play
				// spot.
				yield return new WaitForSeconds(musicStand.GetComponent<Animation>()[musicStandUpAnimationClip.name].length + 1);

				flute.parent = flutePlayLocation;
				flute.localPosition = Vector3.zero;
				flute.localRotation = Quaternion.identity;

				
				// Play music
				switch (scoreItem)
				{
				case INVENTORY_ITEM.SCORE_PLAYTIME:
					// fluteAudioClip must hold at least three clips: 0 playtime, 1 sadness, 2
					// trust.
					bushAudioSource.clip = fluteAudioClip[0];
					break;
				case INVENTORY_ITEM.SCORE_SADNESS:
					bushAudioSource.clip = fluteAudioClip[1];
					break;
				case INVENTORY_ITEM.SCORE_TRUST:
					bushAudioSource.clip = fluteAudioClip[2];

					// Looked up by name only for the trust tune; GameObject.Find returns null if
					// no active object named "birdy" exists.
					birdyCharacterMotor = GameObject.Find("birdy").GetComponent<BirdyMotor>();
					break;
				}
				bushAudioSource.Play();


				if (scoreItem == INVENTORY_ITEM.SCORE_TRUST)
				{
					birdyCharacterMotor.Dancing();				
				}

				if (scoreItem != INVENTORY_ITEM.SCORE_TRUST)
				{
					// Playtime waits 15 + 1 = 16 s and sadness 22 + 1 = 23 s, one second past the
					// set duration, before the flute goes back.
					yield return new WaitForSeconds(duration + 1);

					flute.parent = fluteTreeLocation;
					flute.localPosition = Vector3.zero;
					flute.localRotation = Quaternion.identity;
					// Parenting to the tree spot and zeroing local pose puts the flute exactly
					// there; detaching afterwards keeps that world pose, because the
					// Transform.parent setter keeps world position.
					flute.parent = null;
					bushAudioSource.Stop();

					// Play animation
					bushAudioSource.clip = musicStandAudioClip;
					bushAudioSource.Play();
					AnimationManager.PlayAnimation(musicStand, musicStandUpAnimationClip.name, true);
					// Wait for animation music stand animation.
					yield return new WaitForSeconds(musicStand.GetComponent<Animation>()[musicStandUpAnimationClip.name].length);

					bushCharacterMotor.ParentingDisable();		
				}
				else
				{
					// The trust tune waits 20 - 1 = 19 s and then changes scene below. It never
					// puts the flute back, lowers the stand or closes the mask here.
					yield return new WaitForSeconds(duration - 1);

				}

				// Break without telling birdy
				if (scoreItem == INVENTORY_ITEM.SCORE_PLAYTIME || scoreItem == INVENTORY_ITEM.SCORE_SADNESS)
				{
					Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_NOTHING", bushDialogueBallonPivot);

					Engine.SetTouchEnabled(true);
                    Engine.GetCameraManager().CinematicMaskClose();
				}
				// When Bush make music for bird
				else if (scoreItem == INVENTORY_ITEM.SCORE_TRUST)
				{
					WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CALM_DOWN_BIRDY);


					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_SCORE_OF_TRUST_GIVEN_TO_BUSH);
					// The trust flag is set before the scene change so the conversation scene can
					// read it.
					Engine.GetSceneManager().ChangeScene(SCENE.CINEMATIC_CONVERSATION, LOCATION.DEFAULT_LOCATION, true);
				}
			}
		}
		else
		{
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
			Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_NO_FLUTE", bushDialogueBallonPivot);
			Engine.SetTouchEnabled(true);
		}
        yield return null;
        // Cleared one frame after the branches finish; on the trust path the scene change has
        // already been requested by then.
        behaveIsDone = true;
	}

	/// <summary>
	/// When to give flute to Bush.
	/// </summary>
	/// <returns>The flute.</returns>
	private IEnumerator GiveFlute()
	{
		// The flag is saved immediately, so on reload Start places the flute at the tree and shows
		// it.
		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.FLUTE);

		// Place flute near to bush.
		flute.position = fluteTreeLocation.position;
		flute.rotation = fluteTreeLocation.rotation;
		
		flute.GetComponent<MeshRenderer>().enabled = true;

		Engine.GetDialogBallon().Pop("D12_BIRD_BUSH_TAKE_FLUTE", bushDialogueBallonPivot);


		// Flag : flute is aleady given to Bush.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_FLUTE_GIVEN_TO_BUSH);
		IOManager.SaveGame();

		yield return null;
		Engine.SetTouchEnabled(true);
        behaveIsDone = true;
	}

	/// <summary>
	/// Eat the corns.
	/// </summary>
	/// <returns>The corns.</returns>
	private IEnumerator EatCorns()
	{
		// Corns are only accepted once Bush is awake. Otherwise the item is rejected and no state
		// changes; touch is still re-enabled below.
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_BUSH_AWAKEN))
		{
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
		}
		else
		{
			Engine.GetCameraManager().CinematicMaskOpen();
			
			WELVEREX_MusicManager.StopAllMusic(1f);

            // The corns leave the inventory before the long cinematic, so no wait below can return
            // them.
            Engine.GetInventory().RemoveItem(INVENTORY_ITEM.CORNS);

			yield return new WaitForSeconds(0.5f);


			yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

			// Move player
			Engine.GetCharacterMotor().Locate(playerConversationLocation);

            Engine.GetCameraManager().StartCinematicCameraAnimation(cccEatCorns);

			yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());

            WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER2_CONVERSATION, 0.4f, 1f, 0, false, true);

            Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_1", bushDialogueBallonPivot, false);
			yield return new WaitForSeconds(6);

			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_2", bushDialogueBallonPivot, false);
			yield return new WaitForSeconds(6);
			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_MI_3", false);
			yield return new WaitForSeconds(6);


			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_4", bushDialogueBallonPivot, false);
			yield return new WaitForSeconds(6);

			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_MI_5", false);
			yield return new WaitForSeconds(6);

			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_6", bushDialogueBallonPivot, false);
			yield return new WaitForSeconds(6);


			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_MI_7", false);
			yield return new WaitForSeconds(6);

			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_8", bushDialogueBallonPivot, false);
			yield return new WaitForSeconds(6);

			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_9", bushDialogueBallonPivot, false);
			yield return new WaitForSeconds(6);


			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_MI_10", false);
			yield return new WaitForSeconds(6);

			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_11", bushDialogueBallonPivot, false);
			yield return new WaitForSeconds(6);


			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_MI_12", false);
			yield return new WaitForSeconds(2);
			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_MI_12_1", false);
			yield return new WaitForSeconds(6);


			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_MI_13", false);
			yield return new WaitForSeconds(6);

			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_14", bushDialogueBallonPivot, false);
			yield return new WaitForSeconds(6);


            WELVEREX_MusicManager.StopAllMusic(5);


            // From this point the cinematic cannot be fast-forwarded.
            Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[] { CinematicParam.FastForwardDisabled });
            
			Engine.GetDialogBallon().Pop("D12_BUSH_CORNS_15", bushDialogueBallonPivot, false);

			// Show up airballoop
			airballoonBehaviour.transform.parent.gameObject.SetActive(true);

			yield return new WaitForSeconds(5);

			Engine.GetDialogBallon().Hide();

			Engine.GetCameraManager().StartCinematicCameraAnimation(cccAirballoon);

			yield return new WaitForSeconds(2);

            WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER1_INTRO, 0.4f, 1f, 0, false, true);

            Engine.GetCharacterMotor().Locate(playerDefaultLocation);

            Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[1]);

            airballoonBehaviour.FlyToCliff();

			// Waits for the whole airballoon camera sequence before any flags change.
			yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
			// Flag : Bush is ate
		
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_BUSH_ATE);

			Engine.GetTaskManager().CompleteTask(TASK.LEVEL2_TALK_TO_JO);

            WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter02_03BobIntro);
			IOManager.SaveGame();

			// Report achievement.
			WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.BUSH_HUNGER);

            Engine.GetCameraManager().CinematicMaskClose();
		}

		Engine.SetTouchEnabled(true);
        behaveIsDone = true;
	}

	private IEnumerator DrinkCoffeeCinematic()
	{
        // The delay is measured from this call. With an estimatedDuration of 10 s, the wake-up
        // track starts 16.8 s after the cinematic begins.
        float musicDelay = 6.8f + pathAwake.estimatedDuration;

        WELVEREX_MusicManager.StopAllMusic(3f);
        WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER2_JO_WAKE_UP, 0.8f, 1f, musicDelay, false, true);

        // The spill system is found by its instantiated clone name. It must exist and be active
        // with exactly that name, or GameObject.Find returns null and the next access throws.
        coffeeCupSpillAnimation = GameObject.Find(COFFEE_CUP_SPILL_SYSTEM).GetComponent<CoffeeCupSpillAnimation>();

        Engine.GetInventory().RemoveItem(INVENTORY_ITEM.CUP_COFFEE);
        // Waits as long as AddItem returns before the camera work starts.
        yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.CUP_EMPTY));


        // Start cinema.
        Engine.GetCameraManager().CinematicMaskOpen();

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccAwake);

        yield return new WaitForSeconds(2.0f);// the time of fade

        // Spill coffee
        StartCoroutine(coffeeCupSpillAnimation.SpillCoffee());

        yield return new WaitForSeconds(2.0f);// the time of fade
        // End Animation.
        // Play bush eyes animation
        AnimationManager.PlayAnimation(bushEyes, eyesAnimation.name);
        sleepParicleFX.DisableFX();

        bushCharacterMotor.IdleEnable();

        yield return new WaitForSeconds(1.0f);
        // Move it from home to cliff
        yield return new WaitForSeconds(bushCharacterMotor.Move(pathAwake));

        yield return new WaitForSeconds(1f);
       
        Engine.GetDialogBallon().Pop("D12_BUSH_1", bushDialogueBallonPivot, false);
        yield return new WaitForSeconds(4f);
        Engine.GetDialogBallon().Pop("D12_BUSH_MI_1", false);
        yield return new WaitForSeconds(6f);

        Engine.GetDialogBallon().Pop("D12_BUSH_2", bushDialogueBallonPivot, false);
        yield return new WaitForSeconds(7f);
        Engine.GetDialogBallon().Pop("D12_BUSH_MI_2", false);
        yield return new WaitForSeconds(7f);

        Engine.GetDialogBallon().Pop("D12_BUSH_3", bushDialogueBallonPivot, false);
        yield return new WaitForSeconds(7f);
        Engine.GetDialogBallon().Pop("D12_BUSH_MI_3", false);
       
        yield return new WaitForSeconds(3f);
        Engine.GetDialogBallon().Pop("D12_BUSH_MI_5", false);
       
        yield return new WaitForSeconds(7f);
        Engine.GetDialogBallon().Pop("D12_BUSH_6", bushDialogueBallonPivot, false);
        yield return new WaitForSeconds(6f);

        Engine.GetDialogBallon().Pop("D12_BUSH_7", bushDialogueBallonPivot, false);
        yield return new WaitForSeconds(6f);
        Engine.GetDialogBallon().Pop("D12_BUSH_MI_8", false);

        yield return new WaitForSeconds(0.7f);


        // Move bush to the tree.    
        yield return new WaitForSeconds(bushCharacterMotor.Move(pathTree));

        yield return new WaitForSeconds(0.5f);

        Engine.GetTaskManager().CompleteTask(TASK.LEVEL2_WAKE_UP_JO);
		// S12_BUSH_AWAKEN is set only at the very end, so reloading mid-cinematic starts Bush
		// asleep at the house again.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_BUSH_AWAKEN);

		// Level_2 has its own dialog.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_BUSH_INTRO_DONE);
       
        Engine.GetTaskManager().AddTask(TASK.LEVEL2_TALK_TO_JO);
        
        // Runs after the awaken flag is set, so anything it reads from the flags sees Bush awake.
        cliffInit.InitColliders();

        WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter02_02WakeJo);
        // Saved after all flags and tasks are updated so they persist together.
        IOManager.SaveGame();
        // End cinema.
        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();

        WELVEREX_MusicManager.StopAllMusic(2f);
        // Finish behave.
        behaveIsDone = true;
	}
	#endregion
}
