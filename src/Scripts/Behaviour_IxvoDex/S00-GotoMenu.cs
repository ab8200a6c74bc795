/*
 * Makes the assigned menu camera active and enables touch.
 */
using UnityEngine;

public class GotoMenuInit : InteractiveObjectBehaviour 
{
    public Camera activeCamera;

    

    public override void Behave ()
    {
        Engine.SetActiveCamera(activeCamera);
        Engine.SetTouchEnabled(true);
    }
}
