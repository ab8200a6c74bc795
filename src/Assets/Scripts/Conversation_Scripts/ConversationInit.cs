/*
 * Opens the cinematic mask with no parameters, disables the player camera and makes the assigned
 * camera active.
 */
using UnityEngine;

public class ConversationInit : InteractiveObjectBehaviour
{   
    public Camera activeCamera;

    public override void Behave()
    {
        Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{});
        Engine.GetPlayerCamera().enabled = false;
        Engine.SetActiveCamera(activeCamera);       
    }
}
