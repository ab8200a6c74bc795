/*
 * Drives the intro bed scene, where the sleeping character is tapped awake. InitSleepMode shows
 * the sleeping setup: the separate bed sheet mesh is hidden, the sleep rig is shown, and the sleep
 * particles start. Each tap hides the narrator UI. The first two taps run ShakeMii and the third
 * runs AwakeMii. AwakeMii plays the wake animations under the intro camera and shows the character
 * intro panel. It then moves the player to characterLocation and hands control to the gameplay
 * camera. Animator parameter hashes are computed in Start, so taps before Start has run would use
 * zero hashes.
 */
using UnityEngine;
using System.Collections;


/*=============================================================================
 * Class S11SleepSystemBehaviour
 *==============================================================================*/
/// <summary>
/// This class handles S11SleepSystem object behaviour<br>
/// </summary>
public class S11SleepSystemBehaviour : InteractiveObjectBehaviour
{
    public MeshRenderer bedSheetMeshRenderer;
    public GameObject systemPivot;
    public Animator sleepingMiiAnimator;
    public Animator bedSheetAnimator;
    public CharacterEyesAnimation miiEyes;
    public SleepParticleFX sleepFX;
    public Camera introCamera;
    public AnimationClip introCameraWakeAnimationClip;

    /// <summary>
    /// Spawned only if no instance of it is already in the scene.
    /// </summary>
    [SerializeField] private GameObject characterIntroPrefabObject;
    [SerializeField] private S11IntroObjectsBehaviour m_S11IntroObjectsBehaviour;

    public Transform characterLocation;
    public AudioSource pillowAudioSource;
    public AudioSource bedAudioSource;
    
    bool behaveIsDone = true;
    int shakeAnimationId;
    int wakeUpAnimationId;
    /// <summary>
    /// Counts the shakes already done; it chooses between shaking and waking in Behave.
    /// </summary>
    int shakeCount = 0;

    void Start()
    {
        shakeAnimationId = Animator.StringToHash("shake");
        wakeUpAnimationId = Animator.StringToHash("wakeup");
    }

    public void InitSleepMode()
    {
        bedSheetMeshRenderer.enabled = false;
        systemPivot.SetActive(true);
        miiEyes.StopIdle(false);
        sleepFX.EnableFX();
    }

    public IEnumerator AwakeMii()
    {
        // Touch input is not turned back on in this coroutine.
        Engine.SetTouchEnabled(false);

        GameObject characterIntroObject = GameObject.Find("CHARACTER_INTRO_CIN(Clone)");
        if (characterIntroObject == null)
        {
            // Placed well above the scene at y = 100 when a new instance is created.
            characterIntroObject = Instantiate(characterIntroPrefabObject, new Vector3(0, 100, 0), Quaternion.identity);
        }

        WELVEREX_MusicManager.StopAllMusic(0.5f);

        WELVEREX_SoundFxManager.PlaySoundFx(GUI_SOUND_FX.TASK_PANEL_OPEN);
        pillowAudioSource.Play();
        bedAudioSource.Play();
        AnimationManager.PlayAnimation(introCamera.gameObject, introCameraWakeAnimationClip.name);

        sleepingMiiAnimator.SetBool(wakeUpAnimationId, true);
        bedSheetAnimator.SetBool(wakeUpAnimationId, true);
        sleepFX.DisableFX();
        miiEyes.OpenEyes();
        // Waits 0.3 s less than the camera wake clip. The panel and mask close then start just
        // before the camera move ends.
        yield return new WaitForSeconds(introCameraWakeAnimationClip.length - 0.3f);

        characterIntroObject.GetComponent<CharacterIntroSequence>().ShowPanel();
        Engine.GetCameraManager().CinematicMaskClose();
        yield return new WaitForSeconds(1f);
        // The player is placed and the bed sheet shown only after one more second, while the mask
        // is closing.
        Engine.GetCharacterMotor().Locate(characterLocation);
        bedSheetMeshRenderer.enabled = true;

        systemPivot.SetActive(false);
        introCamera.enabled = false;
        Engine.SetActiveCamera(Engine.GetPlayerCamera());
        Engine.UnlockGameplayCamera();
    }

    public override void Behave()
    {
        if (behaveIsDone)
        {
            behaveIsDone = false;
            m_S11IntroObjectsBehaviour.HideNarratorUI();
            // With shakeCount starting at 0, taps one and two shake (0→1, 1→2) and tap three
            // wakes. AwakeMii leaves behaveIsDone false, so Behave ignores any tap after that.
            if (shakeCount < 2)
            {
                StartCoroutine(ShakeMii());
            }
            else
            {
                StartCoroutine(AwakeMii());
            }
        }
    }

    IEnumerator ShakeMii()
    {
        pillowAudioSource.Play();
        sleepFX.DisableFX();
        sleepingMiiAnimator.SetBool(shakeAnimationId, true);
        bedSheetAnimator.SetBool(shakeAnimationId, true);
        shakeCount++;
        // The shake bools stay true across two frame ends so both Animators can read them before
        // they are cleared. Clearing them lets the next tap set them again.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        sleepingMiiAnimator.SetBool(shakeAnimationId, false);
        bedSheetAnimator.SetBool(shakeAnimationId, false);       

        // A half-second pause before the next tap is accepted and the sleep particles come back.
        yield return new WaitForSeconds(0.5f);
        behaveIsDone = true;
        sleepFX.EnableFX();
    }

}
