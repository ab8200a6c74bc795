/*
 * Starts the stomach scene from a camera animation on stomachCamera, with the player camera turned
 * off in Behave. The S20_INTRO_DONE flag picks the path. The first visit runs Intro, which plays
 * the intro clip, starts the conversation, sets the flag and saves, so every later visit runs
 * DefaultIntro. DefaultIntro fades in looping music, places the player, swaps which renderers are
 * shown and plays the default clip, then enables touch and starts the conversation. Each path
 * waits exactly its clip's length before closing the mask.
 */
using UnityEngine;
using System.Collections;

public class InsideFishInit : InteractiveObjectBehaviour
{
	public Camera stomachCamera;
	public Transform playerDefaultTransform;

	public SkinnedMeshRenderer disableSkinnedMeshRenderer;
	public MeshRenderer[] disableMeshRenderer;
	public MeshRenderer[] enableMeshRenderer;

	public AnimationClip cameraIntroAnimationClip;
    public AnimationClip cameraDefaultIntroAnimationClip;

    public S20Conversation conversation;

	public override void Behave()
	{
        Engine.GetPlayerCamera().enabled = false;

        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S20_INTRO_DONE))
        {
		    StartCoroutine(Intro());
        }
        else
        {
            StartCoroutine(DefaultIntro());
        }
	}

    IEnumerator DefaultIntro()
    {
        WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.RELICS_LOOP, 0.5f, 0).FadeIn(5);
        // Only DefaultIntro moves the player to playerDefaultTransform, and Intro leaves the
        // player where it is.
        Engine.GetCharacterMotor().Locate(playerDefaultTransform);

        // The skinned renderer is optional, and a null field skips this step.
        if (disableSkinnedMeshRenderer != null)
        {
            disableSkinnedMeshRenderer.enabled = false;
        }

        foreach (MeshRenderer meshRenderer in disableMeshRenderer)
        {
            meshRenderer.enabled = false;
        }

        foreach (MeshRenderer meshRenderer in enableMeshRenderer)
        {
            meshRenderer.enabled = true;
        }

        Engine.GetCameraManager().CinematicMaskOpen();
        AnimationManager.PlayAnimation(stomachCamera.gameObject, this.cameraDefaultIntroAnimationClip.name);
        yield return new WaitForSeconds(this.cameraDefaultIntroAnimationClip.length);
        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
        conversation.StartConversation();
    }

    IEnumerator Intro()
    {
        Engine.GetCameraManager().CinematicMaskOpen();
        AnimationManager.PlayAnimation(stomachCamera.gameObject, this.cameraIntroAnimationClip.name);
        yield return new WaitForSeconds(this.cameraIntroAnimationClip.length);
        Engine.GetCameraManager().CinematicMaskClose();
        conversation.StartConversation();
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S20_INTRO_DONE);
        IOManager.SaveGame();
    }
}
