/*
 * Stops all music, disables the player camera, runs the camera fade-out and enables touch.
 */
using UnityEngine;

public class Init_MainMenu : InteractiveObjectBehaviour 
{
    public override void Behave()
    {
		WELVEREX_MusicManager.StopAllMusic(1.0f);
        Engine.GetPlayerCamera().enabled = false;
        Engine.GetCameraManager().FadeOut();
        Engine.SetTouchEnabled(true);
    }
}
