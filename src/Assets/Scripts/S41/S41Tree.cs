/*
 * Starts the game intro when the tree is tapped, once the rotate-camera tutorial flag is set or
 * tutorials are off. The coroutine plays a cinematic and calls lightingFX.lighting twice, then
 * shows three narrator lines around a fade to black. It fades out the environmental channel, plays
 * a transition wind kept alive across the scene load, restores the intro save data and loads the
 * mine scene.
 */
using UnityEngine;
using System.Collections;
using Brisatec.UI;

[AddComponentMenu("Behaviours/S41-Place Of Birth/S41Tree")]
public class S41Tree : InteractiveObjectBehaviour
{
    [SerializeField]
    private CinematicCameraController cccIntoTree;
    [SerializeField]
    private LightingFX lightingFX;

    [SerializeField]
    private NarratorUI[] m_NarratorUI;

    [SerializeField]
    private AudioClip wind2DAudioClip;

    public override void Behave()
    {
        // While tutorials are enabled, taps before the rotate-camera tutorial flag is set are
        // ignored.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL) || !Engine.IsTutorialEnabled())
        {
            Engine.SetTouchEnabled(false);
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S41_TAP_ON_TREE_TUTORIAL);
            Prime31.MessageKit.MessageKit.post(400);
            StartCoroutine(GameIntro());
        }
    }

    //----------------------------------------------------------------------------------

    private IEnumerator GameIntro()
    {
        WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Intro_Begin);

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntoTree);
        yield return new WaitForSeconds(5f);
        lightingFX.lighting();
        yield return new WaitForSeconds(5f);
        lightingFX.lighting();
        yield return new WaitForSeconds(1.0f);

        // The mask is reopened with FastForwardDisabled for the narrator part that follows.
        Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled);
        

        m_NarratorUI[0].Show("D41_SUPER_1",null);
        yield return new WaitForSeconds(3.0f);
        m_NarratorUI[1].Show("D41_SUPER_2",null);
        yield return new WaitForSeconds(7.0f);
        m_NarratorUI[0].Hide();
        m_NarratorUI[1].Hide();
        Engine.GetCameraManager().FadeInBlack();
        yield return new WaitForSeconds(2.0f);
        m_NarratorUI[2].Show("D41_SUPER_3",null);
        WELVEREX_AudioManager.FadeOutAudioChannel(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL, 10f);
        yield return new WaitForSeconds(5f);

        WELVEREX_AudioLayer transitionWind = WELVEREX_AudioManager.CreateAudioLayer(wind2DAudioClip, null, WELVEREX_AUDIO_CHANNEL.SOUNDFX);
        // DontDestroyOnLoad keeps the wind layer alive through the scene change below, so it can
        // keep sounding into the mine scene.
        DontDestroyOnLoad(transitionWind.gameObject);
        transitionWind.Play(0.25f, 0, false, 0).FadeIn(6.0f);
        yield return new WaitForSeconds(2.0f);
        m_NarratorUI[2].Hide();
        yield return new WaitForSeconds(3f);
        // The stop is requested before the scene change. Because the layer survives the load, it
        // can finish after the change.
        transitionWind.Stop(wind2DAudioClip.length - 8.0f, true);

        RestoreGameFromFile.RestoreGame(LEVEL.INTRO, "universal_edition_railcartstation");
        Engine.GetSceneManager().ChangeScene(SCENE.MINE, LOCATION.DEFAULT_LOCATION, true);
    }
}
