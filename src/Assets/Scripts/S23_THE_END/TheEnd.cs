/*
 * Turns off engine touch input at start, then sends the player to the credits scene on a touch or
 * a held left mouse button; the flag stops later frames from asking again.
 */
using UnityEngine;

public class TheEnd : MonoBehaviour
{
	bool behaveIsDone = true;
	
	// Use this for initialization
	void Start ()
	{
		Engine.SetTouchEnabled (false);
	}
	
	void Update ()
	{
		// Mouse
		if (behaveIsDone)
		{
			if(Input.touchCount > 0)
			{
				behaveIsDone = false;
				GoToCredits();
			}
			
			if(Input.GetMouseButton(0))
			{
				behaveIsDone = false;
				GoToCredits();
			}
		}
	}
	
	private void GoToCredits()
	{
		Engine.GetSceneManager().ChangeScene(SCENE.CREDITS, LOCATION.DEFAULT_LOCATION, false);
	}
}
