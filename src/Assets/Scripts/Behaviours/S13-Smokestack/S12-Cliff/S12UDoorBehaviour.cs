/*
 * Handles taps on the door at the cliff. In level 1, with the pond neither dirty nor empty, it
 * plays the long cinematic that closes the chapter. In level 1 otherwise it shows two examine
 * lines, and in any other level it only pops one balloon. behaveIsDone and disabled touch keep a
 * second tap from starting another sequence while one runs.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12UDoorBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12UDoorBehaviour : InteractiveObjectBehaviour {

    public CharacterMotionController cmcDoor;
    public CinematicCameraController cccDoor;
    public CinematicCameraController[] cccMissingMo;
    public Transform[] missimgMoCharacterLocation;
    public AudioSource knockDoorAudioSource;
    /// <summary>
    /// Cleared when a level 1 sequence starts. Only ExamineDoorChapter1 sets it back;
    /// MissingMoCinematic leaves it false and ends by advancing the level.
    /// </summary>
    bool behaveIsDone = true;

    public override void Behave() {
        if (behaveIsDone) {
            if (LevelManager.CurrentLevel == LEVEL.LEVEL_1) {
                // The cinematic runs only while both pond flags are unset, and either flag sends
                // the tap to the plain examine lines.
                if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_DIRTY) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_EMPTY)) {
                    Engine.SetTouchEnabled(false);
                    behaveIsDone = false;
                    StartCoroutine(MissingMoCinematic());
                } else {
                    Engine.SetTouchEnabled(false);
                    behaveIsDone = false;
                    StartCoroutine(ExamineDoorChapter1());
                }
            } else {
                // A tap here pops a balloon without locking touch or clearing behaveIsDone.
                Engine.GetDialogBallon().Pop("D12_MO_DOOR_EXAMINE_CHAP2");
            }
        }
    }

    IEnumerator ExamineDoorChapter1() {
        Engine.GetCameraManager().CinematicMaskOpen();

        // Pop returns a duration, which is used as the wait so each line stays up for its own
        // length.
        yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_MO_DOOR_EXAMINE_CHAP1_1"));

        yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_MO_DOOR_EXAMINE_CHAP1_2"));

        Engine.GetDialogBallon().Hide();
        Engine.GetCameraManager().CinematicMaskClose();

        behaveIsDone = true;
        Engine.SetTouchEnabled(true);
    }

    IEnumerator MissingMoCinematic() {

        WELVEREX_MusicManager.StopBackgroundMusic(3.0f);

        Engine.SetTouchEnabled(false);
        // When Mii is at the pond, the screen goes black first so the jump to the door path's
        // start point below is hidden.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_MII_POND_LOCATION)) {
            yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
        }

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccDoor);
        yield return new WaitForSeconds(0.5f);

        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_MII_POND_LOCATION)) {
            // Places the character at the first point of the door path and waits one frame before
            // fading back in.
            Engine.GetCharacterMotor().Locate(cmcDoor.characterLocation[0]);
            yield return new WaitForEndOfFrame();
            Engine.GetCameraManager().FadeOut();
        }

        // Move returns the walk time, and one extra second follows before the knock.
        yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(cmcDoor) + 1.0f);

        knockDoorAudioSource.Play();

        yield return new WaitForSeconds(3.0f);

        Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled);

        // Across the vignettes below, the environmental channel fades out as each black fade
        // starts and fades back in as the picture returns, over 2 s (3 s for the last).
        WELVEREX_AudioManager.FadeOutAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, 2);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

        yield return new WaitForSeconds(0.2f);

        Brisatec.UI.SuperTitle.Show("D12_MISSING_MO_SUPER_1");

        yield return new WaitForSeconds(1f);

        WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER1_WHERE_IS_SHE, 0.5f);

        yield return new WaitForSeconds(1f);

        Brisatec.UI.SuperTitle.Hide();

        yield return new WaitForSeconds(0.5f);

        // The first vignette only moves the camera, and the next reuses cccMissingMo[0] with the
        // character placed and animated. cccMissingMo and missimgMoCharacterLocation each need at
        // least three entries.
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccMissingMo[0]);

        yield return new WaitForSeconds(0.5f);

        WELVEREX_AudioManager.FadeInAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, 2);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());

        yield return new WaitForSeconds(7f);

        WELVEREX_AudioManager.FadeOutAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, 2);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

        yield return new WaitForSeconds(0.2f);

        Brisatec.UI.SuperTitle.Show("D12_MISSING_MO_SUPER_2");

        yield return new WaitForSeconds(3f);

        Brisatec.UI.SuperTitle.Hide();

        yield return new WaitForSeconds(0.5f);

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccMissingMo[0]);
        Engine.GetCharacterMotor().Locate(missimgMoCharacterLocation[0]);
        Engine.GetCharacterMotor().SpecialAnimate(PLAYER_ANIMATION.MISSING_MO_CINEMATIC_1, 9f);

        yield return new WaitForSeconds(0.5f);

        WELVEREX_AudioManager.FadeInAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, 2);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());

        yield return new WaitForSeconds(7f);

        WELVEREX_AudioManager.FadeOutAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, 2);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

        yield return new WaitForSeconds(0.2f);

        Brisatec.UI.SuperTitle.Show("D12_MISSING_MO_SUPER_3");

        yield return new WaitForSeconds(3.5f);

        Brisatec.UI.SuperTitle.Hide();

        yield return new WaitForSeconds(0.5f);

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccMissingMo[1]);
        Engine.GetCharacterMotor().Locate(missimgMoCharacterLocation[1]);
        Engine.GetCharacterMotor().SpecialAnimate(PLAYER_ANIMATION.MISSING_MO_CINEMATIC_2, 9f);

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());

        yield return new WaitForSeconds(1.0f);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccMissingMo[2]);
        Engine.GetCharacterMotor().Locate(missimgMoCharacterLocation[2]);
        // The longest animation, 20 s, is for the closing vignette that includes Mii's two lines.
        Engine.GetCharacterMotor().SpecialAnimate(PLAYER_ANIMATION.MISSING_MO_CINEMATIC_3, 20f);

        yield return new WaitForSeconds(0.5f);

        WELVEREX_AudioManager.FadeInAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, 3);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());

        yield return new WaitForSeconds(7.0f);

        // These balloons use fixed waits of 2 s and 4 s instead of the duration Pop returns.
        Engine.GetDialogBallon().Pop("D12_MISSING_MO_MII_1", false);

        yield return new WaitForSeconds(2.0f);

        Engine.GetDialogBallon().Hide();

        yield return new WaitForSeconds(0.5f);

        Engine.GetDialogBallon().Pop("D12_MISSING_MO_MII_2", false);

        yield return new WaitForSeconds(4.0f);

        Engine.GetDialogBallon().Hide();

        yield return new WaitForSeconds(0.5f);

        WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CHAPTER_1_COMPLETED);

        Engine.GetTaskManager().CompleteTask(TASK.LEVEL1_CALL_U);

        // The chapter ends here with the achievement, the last task, and then the move to the next
        // level.
        Engine.GetTaskManager().NextLevel();
    }

}
