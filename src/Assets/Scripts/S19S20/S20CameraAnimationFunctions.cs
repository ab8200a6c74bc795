/*
 * Provides no-argument public methods that change what the fish stomach camera shows: teleporting
 * this object, swapping intestine for fish meshes behind a black fade, hiding the stomach side,
 * and fading the fish skin in or out. It also places the player. Start moves the audio listener
 * onto this transform. Once the S20 intro flag is saved, Start snaps the skin animation to its end
 * frame.
 */
#region Using Directives

using UnityEngine;
using System.Collections;
using Brisatec;

#endregion

public class S20CameraAnimationFunctions : MonoBehaviour
{
    #region Public Variables
    public Transform playerDefualtTransform;
    public GameObject fishSkin;
    public AnimationClip fishSkinFadeAnimationClip;
    public MeshRenderer[] fishMeshRenderer;
    public SkinnedMeshRenderer intenstineMeshRenderer;
    public MeshRenderer sideStomachMeshRenderer;

    public Transform cameraTeleportationLocation;
    #endregion

    #region Unity Functions
    void Start()
    {
        Engine.GetCameraManager().ParentAudioListenerToTransform(transform);

        if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S20_INTRO_DONE))
        {
            AnimationManager.SetAnimationToEndFrame(fishSkin, fishSkinFadeAnimationClip.name);
        }
    }
    #endregion

    #region Public Functions
    public void GoToTeleportationLocation()
    {
        transform.position = cameraTeleportationLocation.position;
        transform.rotation = cameraTeleportationLocation.rotation;
    }

    public void HideIntestineAndShowFish()
    {
        StartCoroutine( HideIntestineAndShowFishCoroutine() );
    }

    private IEnumerator HideIntestineAndShowFishCoroutine()
    {
        // The renderers swap only after the fade-in duration has passed, and the screen stays
        // black for 1 s before fading out.
        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
        intenstineMeshRenderer.enabled = false;
        foreach (MeshRenderer renderer in fishMeshRenderer)
        {
            renderer.enabled = true;
        }

        yield return new WaitForSeconds(1.0f);

        Engine.GetCameraManager().FadeOutBlack();
    }

    public void HideSideStomach()
    {
        sideStomachMeshRenderer.enabled = false;
    }

    public void HideFish()
    {
        foreach (MeshRenderer renderer in fishMeshRenderer)
        {
            renderer.enabled = false;
        }
    }

    public void SkinFadeIn()
    {
        AnimationManager.PlayAnimation(fishSkin, fishSkinFadeAnimationClip.name);
    }

    public void SkinFadeOut()
    {
        // The fade-in clip played reversed (third argument true).
        AnimationManager.PlayAnimation(fishSkin, fishSkinFadeAnimationClip.name, true);

    }

    public void PlayerPosition()
    {
        Engine.GetCharacterMotor().Locate(playerDefualtTransform);
    }
    #endregion

}
