/*
 * Pulling the horn's bung plays a note chosen by the tube position, but only while a dust storm
 * blows. A tap disables touch and runs UseHornBung: the bung slides open, a sound and an examine
 * line are chosen by the tube state, and the bung slides shut. If no storm blows, the storm timer
 * is frozen during the sequence. With tube state 0 during a storm, the music stops, the storm is
 * stopped and the flying boat intro starts. A rotating tube (state -1) ends the tap at once, with
 * touch restored.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S34-Desert Horn/S34HornBungBehaviour")]
public class S34HornBungBehaviour : InteractiveObjectBehaviour
{
    public S34FlyingBoatBehaviour flyingBoatBehaviour;
    public S34TubeBehaviour tubeBehaviour;
    public S34DustStormBehaviour dustStormBehaviour;
    public Transform closeLocation;
    public Transform openLocation;
    public AudioSource pullBungAudioSource;
    public AudioSource hornAudioSource;
    public AudioClip[] hornAudioClipArray;

    private TransformLerpAnimation bungLerpAnimation;
    private bool dustStormIsActive;
    private bool behaveIsDone = true;

    private void Start()
    {
        bungLerpAnimation = GetComponent<TransformLerpAnimation>();
    }

    public override void Behave()
    {
        if (behaveIsDone)
        {
            behaveIsDone = false;
            Engine.SetTouchEnabled(false);
            StartCoroutine(UseHornBung());
        }
    }

    private IEnumerator UseHornBung()
    {
        // The storm state is read once here, and every later check uses this copy even if the
        // storm ends during the sequence.
        dustStormIsActive = dustStormBehaviour.IsDustStormActive();
        if (!dustStormIsActive)
        {
            // Freezing the timer keeps a storm from beginning mid-sequence. The unfreeze at the
            // end of the coroutine runs on every path.
            dustStormBehaviour.BlockDustStormActive(true);
        }

        if (tubeBehaviour.GetTubeState() == 0 && dustStormIsActive)
        {
            WELVEREX_MusicManager.StopAllMusic(5f);
        }
        if (tubeBehaviour.GetTubeState() == -1)
        {
            yield return null;
            behaveIsDone = true;
            Engine.SetTouchEnabled(true);
        }
        else
        {
            bungLerpAnimation.Lerp(openLocation, 1.0f);

            yield return new WaitForSeconds(1.0f);

            

            if (hornAudioSource != null)
            {
                if (dustStormIsActive)
                {
                    // Tube states 1, 2 and 3 pop the lines ending in 2, 1 and 0 after their note.
                    // State 4 plays no note and uses the same line as the no-storm case.
                    switch (tubeBehaviour.GetTubeState())
                    {
                        case 0:
                            yield return StartCoroutine(PlayHornSound(0));
                            break;
                        case 1:
                            yield return StartCoroutine(PlayHornSound(1));
                            Engine.GetDialogBallon().PopGenericExamine("D34_HORN_SOUND_2");
                            break;
                        case 2:
                            yield return StartCoroutine(PlayHornSound(2));
                            Engine.GetDialogBallon().PopGenericExamine("D34_HORN_SOUND_1");
                            break;
                        case 3:
                            yield return StartCoroutine(PlayHornSound(3));
                            Engine.GetDialogBallon().PopGenericExamine("D34_HORN_SOUND_0");
                            break;
                        case 4:
                            Engine.GetDialogBallon().PopGenericExamine("D34_HORN_SOUND_3");
                            break;
                    }
                }
                else
                {
                    Engine.GetDialogBallon().PopGenericExamine("D34_HORN_SOUND_3");
                }
            }
            else
            {
                Debug.LogWarning("Horn Audio Source missing");
            }

            
            bungLerpAnimation.Lerp(closeLocation, 1.0f);

            // This branch leaves touch disabled and behaveIsDone false while the flying boat intro
            // runs.
            if (tubeBehaviour.GetTubeState() == 0 && dustStormIsActive)
            {
                dustStormBehaviour.StopDustStorm();
                StartCoroutine(flyingBoatBehaviour.StartIntro());
            }
            else
            {
                Engine.SetTouchEnabled(true);
                // Touch comes back before this wait, but taps are still ignored until behaveIsDone
                // is reset one second later.
                yield return new WaitForSeconds(1);
                behaveIsDone = true;
            }
        }

        dustStormBehaviour.BlockDustStormActive(false);
    }

    private IEnumerator PlayHornSound(int tubeState)
    {
        // Waits only a third of the clip's length, so the caller continues, and pops its examine
        // line, while the note is still sounding.
        hornAudioSource.PlayOneShot(hornAudioClipArray[tubeState]);
        yield return new WaitForSeconds(hornAudioClipArray[tubeBehaviour.GetTubeState()].length / 3f);
    }
}
