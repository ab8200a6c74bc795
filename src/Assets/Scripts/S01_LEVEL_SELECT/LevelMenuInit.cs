/*
 * Logs the level menu start, makes the GUI camera active and enables touch.
 */
using UnityEngine;

public class LevelMenuInit : InteractiveObjectBehaviour
{
    
    public override void Behave()
    {

        Debug.Log("Level Menu INIT");
        Engine.SetActiveCamera(Engine.GetGUICamera());
        Engine.SetTouchEnabled(true);
    }
}
