/*
 * When Behave runs, makes the GUI camera active and turns touch input off.
 */
using UnityEngine;

public class CinematicInit : InteractiveObjectBehaviour
{
    public override void Behave()
    {

        Engine.SetActiveCamera(Engine.GetGUICamera());
        Engine.SetTouchEnabled(false);
    }
}
